namespace telvedor.Helpers
{
    /// <summary>
    /// With the parameterless constructor there is no backup controller, and GetFactorySetting
    /// always returns null.
    /// </summary>
    public class FactorySettingsHelper : IFactorySettingsHelper
    {
        private aClsController backupController;

        public FactorySettingsHelper() { }

        public FactorySettingsHelper(aClsController backupController)
        {
            this.backupController = backupController;
        }

        /// <summary>
        /// Returns the <see cref="aClsField"/> of the same name in the factory settings panel.
        /// </summary>
        /// <param name="field">The field to be compared against.</param>
        /// <returns>An <see cref="aClsField"/> from the same panel as the input <see cref="aClsField"/>.</returns>
        public aClsField GetFactorySetting(aClsField field)
        {
            // Returns null when there is no controller, no dataset under the field's
            // IndexPlusOffset, or no field of that name in the dataset.
            var factorySettingsPanelIEC61131 = backupController?.ListUpAllNoneBfDatasets();

            ushort panelSdo61131 = field.Sdo.IndexPlusOffset;

            if (factorySettingsPanelIEC61131 != null && factorySettingsPanelIEC61131.ContainsKey(panelSdo61131))
            {
                ClsSdo sdo = factorySettingsPanelIEC61131[panelSdo61131];

                if (sdo.GetFields().ContainsKey(field.Name))
                {
                    return sdo[field.Name, false];
                }
            }
            return null;
        }
    }
}
