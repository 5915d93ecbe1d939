/// <summary>
/// Steps of the equip-weapon tutorial; STEP1..STEP3 index EquipWeaponList, NONE ends the step.
/// </summary>
public enum TutorialEquipWeaponState
{
    STEP1,
    STEP2,
    STEP3,
    NONE
}
