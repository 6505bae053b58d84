/*
 * Carries one name and number pair, which WriteRevitFileJson writes as a JSON object.
 */
namespace Exporter
{
    public class RevitFileInfoBean
    {
        public string name { get; set; }
        public string number { get; set; }
    }
}
