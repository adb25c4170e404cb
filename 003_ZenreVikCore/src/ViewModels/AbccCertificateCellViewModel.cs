/*
 * Turns one re-entry certificate and an optional market label into display strings. A null
 * certificate or date gives an empty string, while a missing BcNum leaves Placement null rather
 * than empty.
 */
using Quaranor.Core.Extensions.DateTimeExtensions;
using ZenreVik.Core.Models;

namespace ZenreVik.Core.ViewModels
{
    public class AbccCertificateCellViewModel
    {
        public string Market { get; }

        public string DateEarned { get; }

        public string DateUsed { get; }

        public string Placement { get; }

        public AbccCertificateCellViewModel(string market, ReEntryCertificate certificate)
        {
            Market = market ?? string.Empty;
            DateEarned = certificate?.EarnedDate?.ToFriendlyFullShortDateString() ?? string.Empty;
            DateUsed = certificate?.CertificatePlacementDate?.ToFriendlyFullShortDateString() ?? string.Empty;
            Placement = certificate?.BcNum?.ToString();
        }
    }
}
