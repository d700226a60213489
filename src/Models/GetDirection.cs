/*
 * Location record returned by ISQLite's direction lookups; its coordinates and GMT difference are
 * strings, unlike UserExist's numeric longitude and latitude.
 */
namespace Chogadia.Models
{
    public class GetDirection
    {
        public int id { get; set; }
        public string name { get; set; }
        public string longitude { get; set; }
        public string latitude { get; set; }
        public string latDir { get; set; }
        public string longDir { get; set; }
        public string gmtdiff { get; set; }
        public string CountryID { get; set; }
    }
}
