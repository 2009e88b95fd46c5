/*
 * At main-menu entry, reports whether the consumables mediator's HasDiscounts is true; a missing
 * mediator gives false.
 */
using UnityEngine;

public class IGMHasDiscountSupplies : IGMCondition
{
        public IGMHasDiscountSupplies()
        {
        }
                
        private bool DoMyTest()
        {
                FrontendConsumablesMediator suppliesScript = FrontendConsumablesMediator.GetFromCustomisationCentral();
                if (suppliesScript)
                {
                        return suppliesScript.HasDiscounts();
                }
                return false;
        }
                
        /// <summary>
        /// Other trigger points keep the base default of false.
        /// </summary>
        public override void OnMainMenuEntry() { BaseDoMainMenuEntryUpdate(DoMyTest()); }
}
