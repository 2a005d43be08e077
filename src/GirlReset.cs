/*
 * Only holds scene references for other scripts: the four arrays share one girl index, alongside
 * the shown model, its skill and the shop buttons.
 */
using UnityEngine;

public class GirlReset : MonoBehaviour
{
    public GameObject[] girlModels;
    public GameObject[] girlHeadIcons;
    public GameObject[] girlSkills;
    public GameObject[] lockedGirlSkills;
    public GameObject currentGirl;
    public GameObject skill;
    public GameObject effect_Girl_Unlcok;
    public GameObject danceButton;
    public GameObject equipedInfo;
    public GameObject equipGirlButton;
    public GameObject bugGirlButton;
}
