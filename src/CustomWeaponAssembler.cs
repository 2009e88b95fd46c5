/*
 * Builds a weapon through the CustomWeaponManager singleton. On enable it configures each
 * category, loads the elements and attaches them to this GameObject once all are loaded. On
 * disable it unloads every element bundle for the weapon.
 */
using UnityEngine;

public class CustomWeaponAssembler : MonoBehaviour
{
    public string weaponName;
    
    public string[] categories;
    public string[] elementMaterialNames;

    private CustomWeaponManager weaponManager;

    private void Awake()
    {
        weaponManager = CustomWeaponManager.Instance;
    }

    private void OnEnable()
    {
        if (weaponManager == null)
        {
            weaponManager = CustomWeaponManager.Instance;

            if (weaponManager == null)
            {
                return;
            }
        }

        if (!weaponManager.IsReady())
        {
            return;
        }

        // categories and elementMaterialNames are parallel arrays; the second must be at least as
        // long as the first.
        for (int i = 0; i < categories.Length; i++)
        {
            weaponManager.ConfigureElementFor(weaponName, categories[i], elementMaterialNames[i]);
        }

        weaponManager.LoadElementFor(weaponName, AssembleWeapon);
    }

    private void AssembleWeapon(string weaponName, bool succeded)
    {
        if (succeded && weaponManager != null)
        {
            weaponManager.ApplyChangesTo(gameObject, weaponName);
        }
    }

    /// <summary>
    /// Skips configuring and loading; the build coroutine still waits for the configured elements
    /// to finish loading.
    /// </summary>
    public void ExternalAssembleWeapon(string weaponName)
    {
        AssembleWeapon(weaponName, true);
    }

    private void OnDisable()
    {
        if (weaponManager == null)
        {
            return;
        }

        weaponManager.UnloadAllElementFor(weaponName);
    }
}
