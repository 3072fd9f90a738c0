/*
 * Shows exactly one helicopter model and at most one weapon model, using indices restored from
 * PlayerPrefs in Awake and published through the static Instance. LateUpdate compares the public
 * indices with the last applied ones, so other code changes what is displayed just by assigning
 * heliIndex or heliWeapon.
 */
using UnityEngine;

public class HeliStartup : MonoBehaviour
{
    public static HeliStartup Instance;

    public int heliIndex;
    public int heliWeapon;
    public GameObject[] heliModels;
    public GameObject[] weaponModels;

    /// <summary>
    /// Last indices applied to the models; LateUpdate reapplies only when a public index differs
    /// from these.
    /// </summary>
    private int lastHeliWeapon;
    private int lastHeliIndex;

    void Awake()
    {
        Instance = this;

        if (PlayerPrefs.HasKey("HeliIndex"))
        {
            heliIndex = PlayerPrefs.GetInt("HeliIndex");
        }
        else
        {
            heliIndex = 0;
        }

        if (PlayerPrefs.HasKey("HeliWeapon"))
        {
            heliWeapon = PlayerPrefs.GetInt("HeliWeapon");
        }
        else
        {
            // -1 matches no array slot, so with no saved weapon every weapon model is deactivated.
            heliWeapon = -1;
        }

        for (int i = 0; i < weaponModels.Length; i++)
        {
            if (i == heliWeapon)
                weaponModels[i].SetActive(true);
            else
                weaponModels[i].SetActive(false);
        }

        for (int i = 0; i < heliModels.Length; i++)
        {
            if (i == heliIndex)
                heliModels[i].SetActive(true);
            else
                heliModels[i].SetActive(false);
        }

        lastHeliWeapon = heliWeapon;
        lastHeliIndex = heliIndex;
    }

    void LateUpdate()
    {
        if (heliWeapon != lastHeliWeapon)
        {
            for (int i = 0; i < weaponModels.Length; i++)
            {
                if (i == heliWeapon)
                    weaponModels[i].SetActive(true);
                else
                    weaponModels[i].SetActive(false);
            }
            lastHeliWeapon = heliWeapon;
        }

        if (heliIndex != lastHeliIndex)
        {
            for (int i = 0; i < heliModels.Length; i++)
            {
                if (i == heliIndex)
                    heliModels[i].SetActive(true);
                else
                    heliModels[i].SetActive(false);
            }
            lastHeliIndex = heliIndex;
        }
    }

    /// <summary>
    /// Get helicopter entity
    /// </summary>
    /// <returns>Helicopter</returns>
    public Helicopter GetHelicopter()
    {
        // heliIndex must lie within heliModels, and the chosen model must carry a Helicopter
        // component, or GetComponent returns null.
        return heliModels[heliIndex].GetComponent<Helicopter>();
    }
}
