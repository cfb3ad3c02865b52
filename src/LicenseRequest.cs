/*
 * JSON body of each license request; property names become the field names.
 */
namespace Bellabex.LicenseCheck
{
    public class LicenseRequest
    {
        public string key { get; set; }
        public int application_id { get; set; }
        public TerminalData terminal { get; set; }

        public class TerminalData
        {
            public string mac { get; set; }
        }
    }
}
