/*
 * Asset holding the sprites for the base attack, the two skills and their overlays.
 */
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(fileName = "SkillIcon", menuName = "ScriptableObject/SkillIcon")]
public class SkillIcon : ScriptableObject
{
    public Sprite baseAttackOverlay;
    public Sprite skillOverlay;

    public Sprite baseAttack;
    public Sprite skill1;
    public Sprite skill2;
}
