/*
 * One report entry: a business-center index and its re-entry certificates.
 */
using System.Collections.Generic;

namespace ZenreVik.Core.Models
{
    public class AbccReportItem
    {
        public int BusinessCenterIndex { get; set; }

        public IList<ReEntryCertificate> ReEntryCertificates { get; set; }
    }
}
