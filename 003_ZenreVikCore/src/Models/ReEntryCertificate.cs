/*
 * One certificate; every field is nullable and stays null when the JSON omits it.
 */
using System;

namespace ZenreVik.Core.Models
{
    public class ReEntryCertificate
    {
        public DateTimeOffset? EarnedDate { get; set; }

        public int? BcNum { get; set; }

        public DateTimeOffset? CertificatePlacementDate { get; set; }
    }
}
