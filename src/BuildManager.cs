/*
 * Lists the scene paths of the included levels, each prefixed with "Assets", and moves the default
 * level to the front.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildManager : MonoBehaviour
{
	public BuildPack[] packs;
	public List<LevelData> levels;

    public string[] GetActiveLevels()
    {
        int sceneCount = 0;
        foreach (var level in this.levels )
        {
            sceneCount += (level.include) ? 1 : 0;
        }

        var scenes = new string[sceneCount];

        sceneCount = 0;

        foreach (var level in this.levels )
        {
            if (level.include)
            {
                scenes[sceneCount] = "Assets" + level.path;

                // Swaps with slot 0, so included A, B (default), C yields B, A, C. With several
                // defaults, the last one ends up first.
                if (level.isDefault)
                {
                    scenes[sceneCount] = scenes[0];
                    scenes[0] = "Assets" + level.path;
                }
                sceneCount++;
            }
        }

        return scenes;
    }

}
