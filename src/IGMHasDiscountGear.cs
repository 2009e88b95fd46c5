/*
 * At main-menu entry, reports whether the gear mediator's HasDiscounts is true; a missing mediator
 * gives false.
 */
using UnityEngine;

public class IGMHasDiscountGear : IGMCondition
{
        public IGMHasDiscountGear()
        {
        }
                
        private bool DoMyTest()
        {
                FrontendGearMediator gearScript = FrontendGearMediator.GetFromCustomisationCentral();
                if (gearScript)
                {
                        return gearScript.HasDiscounts();
                }
                return false;
        }
                
        /// <summary>
        /// Other trigger points keep the base default of false.
        /// </summary>
        public override void OnMainMenuEntry() { BaseDoMainMenuEntryUpdate(DoMyTest()); }
}
