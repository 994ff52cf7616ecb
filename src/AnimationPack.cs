/*
 * Component holding an inspector-set array of AnimationItem entries.
 */
using UnityEngine;

public class AnimationPack : MonoBehaviour
{
    public AnimationItem[] items;
}
