/*
 * Contract reporting whether an object uses a given tk2d sprite collection, plus a ForceBuild
 * method.
 */
namespace tk2dRuntime
{
public interface ISpriteCollectionForceBuild
{
	bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
	void ForceBuild();



}
}
