/*
 * Holds a company ID as text; the setter stores only a changed value and notifies nobody.
 */
namespace Obbezo.Xam.SFDC.Models.Infrastructure
{
    public class CompanyLogin
    {
        private string _companyID { get; set; }
        public string CompanyID
        {
            get { return _companyID; }
            set
            {
                if (_companyID != value)
                {
                    _companyID = value;
                }
            }
        }
    }
}
