/*
 * Spawns a copy of buildVfx at an office's position; callers reach it through inst, which Awake
 * sets.
 */
using UnityEngine;

public class VfxManager : MonoBehaviour
{
    public static VfxManager inst;
    public GameObject buildVfx;

    void Awake()
    {
        inst = this;
    }

    public void PlayBuildVfx(GameObject office)
    {
        Instantiate(buildVfx, office.transform.position, Quaternion.identity);
    }
}
