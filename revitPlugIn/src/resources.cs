/*
 * Fields read by name from resources.json and shown in the about window.
 */
namespace revitPlugIn
{
	public class resources
	{
		public string name;
		public string trademark;
		public string companyName;
		public string copyright;
		public string companyWebsite;
		public string logo_icon;
		public string logo_png;
		public string version;
	}
}
