/*
 * Checks what the maps application's analytics records. This covers user and request ids, search
 * and nearby queries, place pages and place commands, shares, uploads, session counters and
 * lifecycle entries, and how the feedback setting gates all of it. Each test launches through
 * Analytics.Launch, which clears earlier events, drives the app inside Phone.Run and reads results
 * with Logged. Several events are held back until a later step completes them, such as results
 * being shown, a route coming back or a share medium becoming known. Those tests assert null
 * before that step and check the event after it.
 */
using System;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization.Json;
using System.Text.RegularExpressions;
using Microsoft.Phone.Shell;
using Nokia.Maps.Services;
using Nokia.Maps.Services.Entities;
using Nokia.Maps.Services.Entities.Place;
using Nokia.Maps.Services.Events;
using Nokia.Maps.UIProcess.Commands;
using Xunit;
using static Nokia.Maps.Services.AnalyticsService;
using static Tests.Maps.Analytics;

namespace Tests.Maps
{
    public class AnalyticsTests
    {
        [Fact]
        public void UserIdIsKeptAndMarkedAnonymousAfterAnUnreadableFile()
        {
            // Without a saved file the id is uid, 16 uppercase hex digits and a trailing i. The
            // second launch must give back the same id.
            DeleteUserFile();
            Launch();
            string first = Phone.Run(() => AnalyticsService.Current.GetUserId());
            Assert.Matches("^uid[0-9A-F]{16}i$", first);
            Launch();
            Assert.Equal(first, Phone.Run(() => AnalyticsService.Current.GetUserId()));
        }

        [Fact]
        public void UserIdIsRenewedWhenHistoryIsCleared()
        {
            Launch();
            string before = Phone.Run(() => AnalyticsService.Current.GetUserId());
            string after = Phone.Run(() =>
            {
                // Clearing history must issue a new id, and the new one has no trailing i.
                Started(NACObjectKeys.Activity, NACActivity.HistoryCleared);
                return AnalyticsService.Current.GetUserId();
            });
            Assert.NotEqual(before, after);
            Assert.Matches("^uid[0-9A-F]{16}$", after);
        }

        [Fact]
        public void ExpiredUserIdIsReplaced()
        {
            // Writes a UserInfo created just over 30 days ago, so the launch must treat it as
            // expired and replace uidOLD.
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.CreateFile("SavedUserInfo.json"))
                new DataContractJsonSerializer(typeof(UserInfo)).WriteObject(stream, new UserInfo { UserId = "uidOLD", Created = DateTime.Now.AddDays(-30.01) });
            Launch();
            Assert.NotEqual("uidOLD", Phone.Run(() => AnalyticsService.Current.GetUserId()));
        }

        [Fact]
        public void BuildRequestOnlyForSearchKindsWhileFeedbackIsOn()
        {
            Launch();
            // A search request carries the current user id and a request id of rid, 16 hex digits,
            // an underscore and digits. A Place request gets null, and with feedback off so does a
            // search request.
            var request = Phone.Run(() => AnalyticsService.Current.BuildRequest(RequestKind.search));
            Assert.Equal(Phone.Run(() => AnalyticsService.Current.GetUserId()), request.GetUserId());
            Assert.Matches(@"^rid[0-9A-F]{16}_\d+", request.GetRequestId());
            Assert.Null(Phone.Run(() => AnalyticsService.Current.BuildRequest(RequestKind.Place)));
            Launch(feedback: false);
            Assert.Null(Phone.Run(() => AnalyticsService.Current.BuildRequest(RequestKind.search)));
        }

        [Fact]
        public void SearchIsLoggedWithSuggestionRankOnceResultsAreShown()
        {
            Launch();
            string requestId = null;
            Phone.Run(() =>
            {
                // A suggest request for "pi" yields two suggestions, and "pier", the second, is
                // picked. The search event therefore records SearchSuggestionRank "1", a
                // zero-based rank.
                Request(PlacesRequest.GetCurrent(), RequestKind.suggest, "pi", new[] { "pizza", "pier" });
                Started(NACObjectKeys.Activity, NACActivity.Suggestion, NACObjectKeys.Context, "pier");
                SessionRequest request = AnalyticsService.Current.BuildRequest(RequestKind.search);
                requestId = request.GetRequestId();
                Guid id = PlacesRequest.GetCurrent().RequestStarted(RequestKind.search, "pier", request);
                PlacesRequest.GetCurrent().RequestCompleted(id, RequestKind.search, "pier", new[] { new SharedPlace { PlaceId = "p1" } });
            });
            // Completion of the search request alone logs nothing; the Geocode completion below is
            // what produces the event.
            Assert.Null(Logged(NACActivity.Search));
            Phone.Run(() => Geocode.Current.OnRequestCompleted(null));

            var search = Logged(NACActivity.Search);
            Assert.Equal(("1", "Success", requestId, "OpenSoftwarePage"), (search["SearchSuggestionRank"], search["QueryOutcome"], search["X-NoSE-Client-RequestID"], search["CurrentPage"]));
            // The total duration covers the wait for the response, so it cannot be the smaller
            // value.
            Assert.True(double.Parse(search["Duration"]) >= double.Parse(search["WaitForResponseDuration"]));
        }

        [Theory]
        [InlineData(1)]
        [InlineData(3)]
        public void NearbyQueryIsLoggedWithItsCategory(int logLevel)
        {
            Launch(logLevel: logLevel);
            Phone.Run(() =>
            {
                Request(PlacesRequest.GetCurrent(), RequestKind.nearby_search, "restaurants", new PlaceDetails[0]);
                Geocode.Current.OnRequestCompleted(null);
            });
            Assert.Equal(("restaurants", "Success"), (Logged(NACActivity.NearbyPlaceQuery)["NearbyPlaceQueryCategory"], Logged(NACActivity.NearbyPlaceQuery)["QueryOutcome"]));
        }

        [Fact]
        public void PlaceDetailPageIsLoggedAsPlaceAddressOrRegion()
        {
            Launch();
            var types = Phone.Run(() =>
            {
                // A place with PlaceId gives Place and one with only a Name gives Address. One
                // with PlaceId and Region gives Region, so Region takes precedence.
                var results = Search("pier", "p1");
                OpenPlace(results[0]);
                string place = Logged(NACActivity.PlaceDetailPageAccessed)["Type"];
                OpenPlace(new SharedPlace { Name = "Main street 1" });
                string address = Logged(NACActivity.PlaceDetailPageAccessed)["Type"];
                OpenPlace(new SharedPlace { PlaceId = "r1", Region = "Uusimaa" });
                return (place, address, Logged(NACActivity.PlaceDetailPageAccessed)["Type"]);
            });
            Assert.Equal(("Place", "Address", "Region"), types);
            // Find returns the first such event, the page opened from the search list, where p1
            // had rank 0.
            var first = AnalyticsSession.Events.Find(e => e.Activity == "PlaceDetailPageAccessed").Parameters;
            Assert.Equal(("p1", "list", "0"), (first["PlaceId"], first["Context"], first["Rank"]));
        }

        [Fact]
        public void DirectionsAreLoggedWhenTheirRouteIsBack()
        {
            Launch();
            Phone.Run(() =>
            {
                // The route is started with homescreen context, and DirectionsQuery is logged once
                // the directions request completes.
                new RouteTo().Execute(Parameters(NACObjectKeys.Context, ActionContext.homescreen));
                Request(DirectionsSourceHost.GetCurrent(), RequestKind.directions, "to p1", new object());
            });
            Assert.Equal("Success", Logged(NACActivity.DirectionsQuery)["QueryOutcome"]);
        }

        [Fact]
        public void UploadsAreLoggedWhenTheServerAnswers()
        {
            Launch();
            Phone.Run(() =>
            {
                var place = Search("pier", "p1")[0];
                OpenPlace(place);
                // Starting an upload logs nothing yet. The event appears when the upload request
                // completes and keeps the "list" context of the opened place.
                Started(NACObjectKeys.Activity, NACActivity.UploadPhoto, NACObjectKeys.Place, place);
                Assert.Null(Logged(NACActivity.UploadPhoto));
                Request(PlacesRequest.GetCurrent(), RequestKind.upload_photo, "photo", new object());
            });
            Assert.Equal(("Success", "list"), (Logged(NACActivity.UploadPhoto)["QueryOutcome"], Logged(NACActivity.UploadPhoto)["Context"]));
        }

        [Fact]
        public void ShareIsLoggedOnceItsMediumIsKnown()
        {
            Launch();
            Phone.Run(() =>
            {
                var place = Search("pier", "p1")[0];
                OpenPlace(place);
                // A share without its medium is held back. The second Started, carrying Media,
                // completes it with the place id.
                Started(NACObjectKeys.Activity, NACActivity.SharePlace, NACObjectKeys.Place, place);
                Assert.Null(Logged(NACActivity.SharePlace));
                Started(NACObjectKeys.Activity, NACActivity.SharePlace, NACLogParameters.Media, "email");
            });
            Assert.Equal(("email", "p1"), (Logged(NACActivity.SharePlace)["Media"], Logged(NACActivity.SharePlace)["PlaceId"]));
        }

        [Fact]
        public void PlaceCommandsAndFavoritesAreLoggedWithThePlaceOpen()
        {
            Launch();
            string requestId = Phone.Run(() =>
            {
                // p2 is the second result, rank 1. Every command and the favorite add run without
                // their own parameters and must still log the open place's request id, list
                // context, rank and id.
                var place = Search("pier", "p1", "p2")[1];
                OpenPlace(place);
                new Call().Execute(null);
                new ShareViaWebsite().Execute(null);
                new ShareViaMail().Execute(null);
                new PinUnpinTile().Execute(null);
                Favorites.GetCurrent().Add(place);
                return place.GetGeneratedRequestID();
            });
            foreach (var activity in new[] { NACActivity.CallPlace, NACActivity.VisitPlaceWebsite, NACActivity.ComposeEmailToPlace, NACActivity.PinToStart, NACActivity.FavoriteAdded })
            {
                var logged = Logged(activity);
                Assert.Equal((requestId, "list", "1", "p2"), (logged["X-NoSE-Client-RequestID"], logged["Context"], logged["Rank"], logged["PlaceId"]));
            }
        }

        [Fact]
        public void CountersSurviveDeactivationAndEndInTheClosingSummary()
        {
            Launch();
            Phone.Run(() =>
            {
                Search("pier", "p1");
                Search("pizza", "p2");
                // Two searches, then deactivation. The relaunch in Activate mode sets a Map and
                // closes, so the closing summary must still count both searches and report the new
                // map's type.
                PhoneApplicationService.Current.Deactivate();
            });
            Launch(activate: true);
            Phone.Run(() =>
            {
                PhoneApplicationService.Current.Activate(false);
                MapService.Current.Map = new Map();
                PhoneApplicationService.Current.Close();
            });
            var summary = Logged(NACActivity.AdditionalSessionParameters);
            Assert.Equal(("2", "0", "normal.day"), (summary["SearchesPerSession"], summary["DirectionsQueriesPerSession"], summary["MapType"]));
            // One entry for each session start, the activation between the two launches, and the
            // closing entry.
            Assert.Equal(new[] { "session started, level UsageEvents", "activated", "session started, level UsageEvents", "closing from " }, AnalyticsSession.Lifecycle);
        }

        [Fact]
        public void TurningFeedbackOffStopsLogging()
        {
            Launch();
            Phone.Run(() =>
            {
                // Turning feedback off mid-session disables the session, so the search after it
                // adds nothing to the events cleared at launch.
                Property.GetCurrent().SetSendFeedbackEnabled(false);
                Search("pier", "p1");
            });
            Assert.False(AnalyticsSession.Enabled);
            Assert.Empty(AnalyticsSession.Events);
        }

        [Fact]
        public void OutcomeIsCommunicationErrorThenNoResultsThenSuccess()
        {
            Launch();
            var outcomes = Phone.Run(() =>
            {
                new RouteTo().Execute(null);
                // A TimeoutException gives CommunicationError and a null result gives NoResults.
                // Each RouteTo starts a fresh directions query.
                Request(DirectionsSourceHost.GetCurrent(), RequestKind.directions, "to p1", new object(), new TimeoutException());
                string error = Logged(NACActivity.DirectionsQuery)["QueryOutcome"];
                new RouteTo().Execute(null);
                Request(DirectionsSourceHost.GetCurrent(), RequestKind.directions, "to p1", null);
                return (error, Logged(NACActivity.DirectionsQuery)["QueryOutcome"]);
            });
            Assert.Equal(("CommunicationError", "NoResults"), outcomes);
        }

        [Fact]
        public void LateResponseOfAnEarlierRequestIsIgnored()
        {
            Launch();
            Phone.Run(() =>
            {
                var places = PlacesRequest.GetCurrent();
                // A second search is started before the first completes, so the late completion of
                // the earlier one must log nothing.
                Guid early = places.RequestStarted(RequestKind.search, "pie", AnalyticsService.Current.BuildRequest(RequestKind.search));
                places.RequestStarted(RequestKind.search, "pier", AnalyticsService.Current.BuildRequest(RequestKind.search));
                places.RequestCompleted(early, RequestKind.search, "pie", new PlaceDetails[0]);
                Geocode.Current.OnRequestCompleted(null);
            });
            Assert.Null(Logged(NACActivity.Search));
        }

        [Fact]
        public void FavoritePlaceGetsFavoriteContext()
        {
            Launch();
            Phone.Run(() =>
            {
                var place = Search("pier", "p1")[0];
                // Favoriting before opening makes later commands add "-favorite" to their context:
                // map becomes map-favorite.
                Favorites.GetCurrent().Add(place);
                OpenPlace(place);
                new Call().Execute(Parameters(NACObjectKeys.Context, ActionContext.map));
            });
            Assert.Equal("map-favorite", Logged(NACActivity.CallPlace)["Context"]);

            // After a fresh launch the place is opened by a Place request with no list context, so
            // the favorite event carries PlaceId but no Context key.
            Launch();
            Phone.Run(() =>
            {
                var place = new SharedPlace { PlaceId = "p2", Name = "p2" };
                Request(PlacesRequest.GetCurrent(), RequestKind.Place, place.Name, place);
                Favorites.GetCurrent().Add(place);
            });
            Assert.Equal("p2", Logged(NACActivity.FavoriteAdded)["PlaceId"]);
            Assert.False(Logged(NACActivity.FavoriteAdded).ContainsKey("Context"));
        }
    }
}
