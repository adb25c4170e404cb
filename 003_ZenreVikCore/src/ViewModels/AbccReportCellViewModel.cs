/*
 * Builds the row for one business center: a two-digit market label and a bound list of certificate
 * cells, padded to at least two entries. Certificates go through a DynamicData source list, become
 * cell view models and are bound on the main thread. The subscription is held until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Quaranor.Core.Extensions.DateTimeExtensions;
using Quaranor.Core.Extensions.IObservableExtensions;
using Quaranor.Core.Extensions.ReactiveExtensions;
using Quaranor.Core.ViewModels;
using ZenreVik.Core.Models;

namespace ZenreVik.Core.ViewModels
{
    public class AbccReportCellViewModel : ViewModelBase, IDisposable
    {
        private readonly IDisposable _certificatesDisposable;

        [Reactive]
        public string MarketLabel { get; private set; }

        private readonly ReadOnlyObservableCollection<AbccCertificateCellViewModel> _certificates;

        public ReadOnlyObservableCollection<AbccCertificateCellViewModel> Certificates => _certificates;

        public AbccReportCellViewModel(AbccReportItem reportItem) : base(null)
        {
            // D2 pads to two digits, so index 3 gives "03" and 12 gives "12". The parent view
            // model sorts rows by this string.
            MarketLabel = reportItem.BusinessCenterIndex.ToString("D2");
            List<ReEntryCertificate> certificates;
            if (reportItem.ReEntryCertificates == null)
            {
                // With no certificates, or fewer than two, null entries fill the list so the row
                // shows at least two cells, each with blank dates.
                certificates = new List<ReEntryCertificate>(2) { null, null };
            }
            else
            {
                certificates = new List<ReEntryCertificate>(reportItem.ReEntryCertificates);
            }
            while (certificates.Count < 2)
            {
                certificates.Add(null);
            }
            var sourceCertificates = new SourceList<ReEntryCertificate>();
            sourceCertificates.AddRange(certificates);
            _certificatesDisposable = sourceCertificates.Connect()
                .Transform((certificate, index) => new AbccCertificateCellViewModel(index == 0 ? MarketLabel : null, certificate))
                .ObserveOn(RxApp.MainThreadScheduler)
                .Bind(out _certificates)
                .Subscribe();
        }

        /// <summary>
        /// Ends the binding subscription. The parent's DisposeMany calls this when a row leaves its
        /// cache.
        /// </summary>
        public void Dispose()
        {
            _certificatesDisposable.Dispose();
        }
    }
}
