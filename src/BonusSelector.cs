/*
 * On each enable, shows the regular bonus object and hides the super bonus one.
 */
using UnityEngine;

public class BonusSelector : MonoBehaviour
{
    [SerializeField]
    GameObject bonus;
    [SerializeField]
    GameObject superbonus;

    void OnEnable()
    {        
        superbonus.SetActive(false);
        bonus.SetActive(true);
    }
}
