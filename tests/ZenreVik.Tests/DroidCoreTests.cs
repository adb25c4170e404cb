/*
 * Tests for the Android layer of the shared core, each run on a device launched with
 * DroidApp.Launch and disposed at the end of the test. The device renders its current screen as
 * indented text through Screen() and runs commands such as "tap button1" or "back" through
 * Execute, which also returns the rendered text. The tests drive interactions, the contacts
 * provider, the time and culture services, session redirects, the loading bar and a sectioned list
 * adapter, then assert on that text or on returned values. Process-wide state (environment
 * variables, current cultures and the Java default locale) is saved and restored in finally blocks
 * so later tests start clean.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Provider;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Quaranor.Core;
using Quaranor.Core.Contacts;
using Quaranor.Core.Droid;
using Quaranor.Core.Droid.Adapters;
using Quaranor.Core.Droid.Fragments;
using Quaranor.Core.Models.Contacts;
using Quaranor.Localization;
using ReactiveUI;
using TinyMessenger;
using Xunit;
using Kinds = Android.Provider.ContactsContract.CommonDataKinds;

namespace ZenreVik.Tests
{
    public class DroidCoreTests
    {
        [Fact]
        public void AlertInteractionShowsAMessageDialogWhoseOkIsPublishedOnTheHub()
        {
            // The activity on top right after launch is a DroidScreen, which the handlers below
            // need for its fragment manager and as the host for snackbars and intents.
            using var device = DroidApp.Launch();
            var screen = (DroidScreen)device.Top;
            var published = new System.Collections.Generic.List<MessageDialogFragment.PositiveClickedMessage>();
            // Subscribing before the interaction is handled is what lets the OK tap's message land
            // in this list.
            InjectorHelper.Get<ITinyMessengerHub>().Subscribe<MessageDialogFragment.PositiveClickedMessage>(published.Add);
            var alert = new Interaction<string, Unit>();
            alert.RegisterHandler(i => Interactions.HandleMessageWithAlertDialog(i, screen.SupportFragmentManager));

            // Interaction.Handle returns a cold observable, so nothing is shown until it is
            // subscribed.
            alert.Handle("No vouchers this period").Subscribe();

            // Two spaces of indent per nesting level; button1 is the dialog's positive button,
            // labelled "Ok".
            Assert.EndsWith("  dialog AlertDialog\n    message TextView \"No vouchers this period\"\n    button1 Button \"Ok\"\n", device.Screen());
            // Tapping OK dismisses the dialog, so the text Execute returns no longer has a dialog
            // node.
            Assert.DoesNotContain("dialog", device.Execute("tap button1"));
            // Exactly one message is published, and its sender is the dialog fragment rather than
            // the screen.
            Assert.IsType<MessageDialogFragment>(Assert.Single(published).Sender);
            // The screen's own subscriber gets it too, on the main thread, while the screen is resumed.
            Assert.Same(published[0], Assert.Single(screen.Received));
        }

        [Fact]
        public void SnackbarShowsUntilItsActionIsTappedAndALinkGoesToTheBrowser()
        {
            using var device = DroidApp.Launch();
            var screen = (DroidScreen)device.Top;
            var error = new Interaction<string, Unit>();
            // Errors go to a snackbar on the screen, and links go to the browser through the same
            // screen.
            error.RegisterHandler(i => i.HandleMessageWithSnackbar(screen));
            var link = new Interaction<string, Unit>();
            link.RegisterHandler(i => i.HandleOpenLinkInteraction(screen));

            error.Handle("Could not load the report").Subscribe();
            Assert.EndsWith("  snackbar\n    snackbar_text TextView \"Could not load the report\"\n    snackbar_action Button \"Ok\"\n", device.Screen());
            // The snackbar stays until its action is tapped, and the tap removes it from the
            // render.
            Assert.DoesNotContain("snackbar", device.Execute("tap snackbar_action"));

            // Opening a link leaves DroidScreen on top and lists the VIEW intent with its URL as
            // the last line of the render.
            link.Handle("https://legal.example/policy.pdf").Subscribe();
            var shown = device.Screen();
            Assert.StartsWith("activity DroidScreen", shown);
            Assert.EndsWith("intent android.intent.action.VIEW https://legal.example/policy.pdf\n", shown);
        }

        [Fact]
        public async Task AddressBookListsSearchesAndLoadsContactsFromTheDeviceProvider()
        {
            using var device = DroidApp.Launch();
            var resolver = Application.Context.ContentResolver;
            // Each tuple is one data row of mimetype, data1, data2 and data3. The assertions below
            // show how the type codes in data2 are read: phone type "2" comes back as Mobile,
            // email type "0" is Custom and takes its label from data3, and the relation code comes
            // back as Other.
            AddContact(resolver, "zoe", "Zoe Ng", true, (Kinds.StructuredName.ContentItemType, null, "Zoe", null), (Kinds.Phone.ContentItemType, "555-0100", "2", null),
                (Kinds.Email.ContentItemType, "zoe@example.com", "0", "Club"), (Kinds.Relation.ContentItemType, "Kai", "12", null));
            // The lower-case "ann" checks that sorting and section keys ignore case.
            AddContact(resolver, "ann", "ann Lee", true);
            // Not in a visible group, so no listing or id query should return it.
            AddContact(resolver, "hidden", "Al Hidden", false);
            var book = InjectorHelper.Get<IAddressBook>();

            var all = await book.GetContacts();
            // "ann Lee" comes before "Zoe Ng", which a case-sensitive ordinal sort would reverse,
            // and the hidden contact is absent.
            Assert.Equal(new[] { "ann Lee", "Zoe Ng" }, all.Select(c => c.DisplayName));
            // A section key is the upper-cased first letter of the display name, so "ann Lee"
            // files under "A".
            Assert.Equal(new[] { "A", "Z" }, all.Select(c => c.SectionKey));
            // The search term "NG" matches "Zoe Ng", so search ignores case.
            Assert.Equal(new[] { "zoe" }, (await book.GetContacts("NG")).Select(c => c.Id));
            // Only zoe comes back when ann is excluded; the hidden contact is absent either way.
            Assert.Equal(new[] { "zoe" }, (await book.GetContactsNotInList(new[] { "ann.hidden" })).Select(c => c.Id));
            // The ids come back in no set order, so they are sorted before comparing; the hidden
            // contact is absent here too.
            Assert.Equal(new[] { "ann", "zoe" }, (await book.GetContactIds()).OrderBy(id => id));

            var zoe = await book.Load("zoe");
            Assert.Equal(("Zoe", "Zoe Ng"), (zoe.FirstName, zoe.DisplayName));
            // The label comes from the kind ("Mobile"), because the phone row has no custom label
            // in data3.
            Assert.Equal(("555-0100", PhoneKind.Mobile, "Mobile"), (zoe.Phones.Single().Number, zoe.Phones[0].Kind, zoe.Phones[0].Label));
            Assert.Equal((EmailKind.Custom, "Club"), (zoe.Emails.Single().Kind, zoe.Emails[0].Label));
            Assert.Equal(RelationshipKind.Other, zoe.Relationships.Single().Kind);
            // An unknown lookup key gives null instead of throwing.
            Assert.Null(await book.Load("nobody"));
        }

        /// <summary>
        /// Writes one contact through the resolver, then one data row per tuple. Each data row is
        /// tied to the contact by the same raw "lookup" value, not by a row id. Visibility is
        /// stored as 1 or 0 in InVisibleGroup.
        /// </summary>
        private static void AddContact(ContentResolver resolver, string lookup, string name, bool visible, params (string Mimetype, string Data1, string Data2, string Data3)[] rows)
        {
            var contact = new ContentValues();
            contact.Put("lookup", lookup);
            contact.Put(ContactsContract.Contacts.InterfaceConsts.DisplayName, name);
            contact.Put(ContactsContract.Contacts.InterfaceConsts.InVisibleGroup, visible ? 1 : 0);
            resolver.Insert(ContactsContract.Contacts.ContentUri, contact);
            foreach (var row in rows)
            {
                var data = new ContentValues();
                data.Put("lookup", lookup);
                data.Put(ContactsContract.Data.InterfaceConsts.Mimetype, row.Mimetype);
                data.Put("data1", row.Data1);
                data.Put("data2", row.Data2);
                data.Put("data3", row.Data3);
                resolver.Insert(ContactsContract.Data.ContentUri, data);
            }
        }

        [Fact]
        public async Task NetworkTimeFollowsTheSntpAnswerAndFallsBackToTheDeviceClock()
        {
            using var server = new DroidTimeServer(TimeSpan.FromHours(3));
            try
            {
                Environment.SetEnvironmentVariable(SntpClient.HostSetting, server.Host);
                using var device = DroidApp.Launch();
                var time = InjectorHelper.Get<IDateTimeManager>();
                // Sync runs in the background, so this polls every 100 ms for up to 50 rounds
                // (about 5 s) until the offset passes two hours.
                for (var i = 0; i < 50 && time.Now - DateTimeOffset.Now < TimeSpan.FromHours(2); i++) await Task.Delay(100);
                // Allows ±2 s around 3 × 3600 = 10800 s for delay between the answer and this
                // check.
                Assert.InRange((time.Now - DateTimeOffset.Now).TotalSeconds, 3 * 3600 - 2, 3 * 3600 + 2);

                // With the server gone, a new manager cannot reach it; after half a second its
                // clock must still match the device clock within ±2 s.
                server.Dispose();
                var offline = new NtpDateTimeManager();
                await Task.Delay(500);
                Assert.InRange((offline.Now - DateTimeOffset.Now).TotalSeconds, -2, 2);
            }
            finally
            {
                // Cleared even on failure so later launches go back to the default host.
                Environment.SetEnvironmentVariable(SntpClient.HostSetting, null);
            }
        }

        [Fact]
        public void CultureFollowsTheDeviceLocale()
        {
            // Captured so the finally block can restore all three defaults that this test
            // overwrites.
            var (culture, uiCulture, locale) = (CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture, Java.Util.Locale.Default);
            try
            {
                using var device = DroidApp.Launch();
                var converter = InjectorHelper.Get<ICultureConverter>();

                Java.Util.Locale.Default = Java.Util.Locale.ForLanguageTag("sr-Latn-RS");
                // The culture name keeps only language and region: "sr-Latn-RS" becomes "sr-RS".
                Assert.Equal("sr-RS", converter.GetCurrentCultureInfo().Name);

                Java.Util.Locale.Default = new Java.Util.Locale("de", "CH");
                // SetLocale applies one culture to both CurrentCulture and CurrentUICulture, as
                // the tuple assertion checks.
                converter.SetLocale(converter.GetCurrentCultureInfo());
                Assert.Equal(("de-CH", "de-CH"), (CultureInfo.CurrentCulture.Name, CultureInfo.CurrentUICulture.Name));
            }
            finally
            {
                (CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture, Java.Util.Locale.Default) = (culture, uiCulture, locale);
            }
        }

        [Fact]
        public async Task AuthenticatedScreenWithoutASessionGoesToTheLoginIntent()
        {
            using var device = DroidApp.Launch();

            // NewTask is required because the activity is started from the application context
            // rather than from an activity.
            Application.Context.StartActivity(new Intent(Application.Context, typeof(DroidSessionScreen)).AddFlags(ActivityFlags.NewTask));

            // The redirect to login happens asynchronously, so the test polls the render until the
            // login screen is on top.
            await TestApp.Until(() => device.Screen().StartsWith("activity DroidLoginScreen\n"));
            // Pressing back leaves no activity, so the session screen did not stay in the back
            // stack.
            Assert.Equal("(no activity)\n", device.Execute("back"));
        }

        [Fact]
        public void LoadingBarStaysWhenShownAgainAndFadesOutWhenHidden()
        {
            using var device = DroidApp.Launch();
            var screen = (DroidScreen)device.Top;

            screen.IsLoadingViewVisible = true;
            // The render includes the bar only while it is shown; after a hide it is gone from the
            // render.
            Assert.Contains("loading_bar_view", device.Screen());
            screen.IsLoadingViewVisible = false;
            Assert.DoesNotContain("loading_bar_view", device.Screen());
            screen.IsLoadingViewVisible = true;
            Assert.Contains("loading_bar_view", device.Screen());

            // Shown again while the fade runs: the fade stops and the bar stays; a later hide still fades it.
            screen.IsLoadingViewVisible = false;
            screen.IsLoadingViewVisible = true;
            Assert.Contains("loading_bar_view", device.Screen());
            screen.IsLoadingViewVisible = false;
            Assert.DoesNotContain("loading_bar_view", device.Screen());

            // The fragment is never attached; it is used only to inflate the bar and toggle it
            // directly.
            var fragment = new LoadingFragment();
            var bar = fragment.Inflate(screen.LayoutInflater);
            fragment.ShowOrHideLoadingView(false);
            fragment.ShowOrHideLoadingView(true);
            // Called only for its effect before the bar is read, and its text is discarded.
            device.Screen();
            // A hide followed at once by a show must leave the bar fully visible with alpha 1, not
            // partly faded.
            Assert.Equal((ViewStates.Visible, 1f), (bar.Visibility, bar.Alpha));
        }

        /// <summary>
        /// Exposes BaseSupportFragment's protected Inflate for the horizontal progress bar layout,
        /// with no parent view.
        /// </summary>
        private class LoadingFragment : BaseSupportFragment
        {
            public View Inflate(LayoutInflater inflater) => Inflate(inflater, Quaranor.Core.Droid.Resource.Layout.horizontal_progress_bar, null);
        }

        [Fact]
        public void SectionedListMapsItsRowsChangesPastTheHeaders()
        {
            using var device = DroidApp.Launch();
            var rows = new Rows();
            // One default section puts a header at position 0, so inner row i appears at list
            // position i + 1.
            var list = new SimpleSectionedRecyclerViewAdapter(device.Top, 0, 0, rows) { Sections = new[] { new SimpleSectionedRecyclerViewAdapter.Section() } };
            var notices = new Notices();
            list.RegisterAdapterDataObserver(notices);

            // Inner rows 0 and 1 changing are reported as positions 1 and 2, the range shifted
            // past the header: "changed 1+2".
            rows.NotifyItemRangeChanged(0, 2);
            // An insertion is not mapped but reported as a full change, which gives "all".
            rows.NotifyItemRangeInserted(1, 1);
            Assert.Equal(new[] { "changed 1+2", "all" }, notices.Seen);
        }

        /// <summary>
        /// Three rows with no views; only the change notifications it raises matter here.
        /// </summary>
        private class Rows : RecyclerView.Adapter
        {
            public override int ItemCount => 3;
            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) => null;
            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) { }
        }

        /// <summary>
        /// Records each observer callback as a short string so the test can compare the sequence.
        /// </summary>
        private class Notices : RecyclerView.AdapterDataObserver
        {
            public readonly System.Collections.Generic.List<string> Seen = new System.Collections.Generic.List<string>();
            public override void OnChanged() => Seen.Add("all");
            public override void OnItemRangeChanged(int positionStart, int itemCount) => Seen.Add($"changed {positionStart}+{itemCount}");
            public override void OnItemRangeInserted(int positionStart, int itemCount) => Seen.Add($"inserted {positionStart}+{itemCount}");
        }
    }
}
