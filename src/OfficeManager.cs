using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class CoinGenerateConfig
{
    public int maxLevel = 3;          // hire slots, one per office level above 0
    public int baseHirePrice = 500;   // the first hire; each later hire costs one step more
    public float generateInterval = 60; // seconds before a hired slot has coins to collect
}

[Serializable]
public class CoinGenerateSystem
{
    public CoinGenerateConfig config = new CoinGenerateConfig();
}

public class OfficeManager : MonoBehaviour
{
    public static OfficeManager inst;
    public CoinGenerateSystem coinGenerateSys = new CoinGenerateSystem();

    public GameObject[] offices;   // the building that office level slot+1 adds
    public Button[] hireBtns;
    public GameObject[] employees;

    void Awake()
    {
        inst = this;
    }

    public GameObject GetOffice(int slot)
    {
        return offices[slot];
    }

    public Button GetHireBtn(int slot)
    {
        return hireBtns[slot];
    }

    public void AddEmployee(int slot)
    {
        employees[slot].SetActive(true);
        hireBtns[slot].gameObject.SetActive(false);
    }
}
