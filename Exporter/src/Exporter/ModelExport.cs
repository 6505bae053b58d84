namespace Exporter
{
    /// <summary>
    /// What the settings window hands to the export: the output folder typed into it.
    /// </summary>
    public class ModelExport
    {
        private static ModelExport instance;
        public string txtPath;

        public static ModelExport Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ModelExport();
                }
                return instance;
            }
        }
    }
}
