namespace SWATPlusToolbox.modules
{
    /// <summary>
    /// State shared by the model-run code (imported as nrml).
    /// </summary>
    public static class netRunMethods
    {
        /// <summary>
        /// Years added to the simulation start year when daily observations are keyed by date in
        /// toolboxFunctions.extract_observed. It is read at the time of each call and stays 0
        /// unless a run shifts its years.
        /// </summary>
        public static int increase_year_counter = 0;
    }
}
