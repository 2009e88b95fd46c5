/*
 * At main-menu entry, reports whether the weapons mediator's HasDiscounts is true; a missing
 * mediator gives false.
 */
using UnityEngine;

public class IGMHasDiscountWeapons : IGMCondition
{
        public IGMHasDiscountWeapons()
        {
        }
                
        private bool DoMyTest()
        {
                FrontendWeaponsMediator weaponScript = FrontendWeaponsMediator.GetFromCustomisationCentral();
                if (weaponScript)
                {
                        return weaponScript.HasDiscounts();
                }
                return false;
        }
                
        /// <summary>
        /// Other trigger points keep the base default of false.
        /// </summary>
        public override void OnMainMenuEntry() { BaseDoMainMenuEntryUpdate(DoMyTest()); }
}
