/*
 * Turns fixed text keys into localized display strings through one shared lookup path. Every
 * public property is a read-only getter that passes a literal key, spelled exactly like the
 * property's own name, to GetString. GetString calls the static localizedString delegate, which
 * asks AppResources.ResourceManager for the entry under AppResources.Culture. Nothing is cached,
 * so each property read repeats the lookup with whatever culture is set at that moment. GetString
 * replaces a missing or empty entry with the key text itself, so a non-empty key always yields a
 * non-empty string and callers need no null check.
 */
namespace Nokia.Maps.i18n 
{
    /// <summary>
    /// Every member shown is static and no instance field exists, so callers read values straight
    /// off the type, as in LocalizedResourceStrings.FEEDBACK_TITLE. An instance would carry no
    /// state of its own. The property list fixes which keys are exposed as names. Any other key can
    /// still be fetched by passing it to GetString directly.
    /// </summary>
    public class LocalizedResourceStrings
    {
        /// <summary>
        /// This is the single lookup that every property reaches through GetString. The lambda
        /// reads AppResources.Culture each time it is invoked, not once when the field is set.
        /// Assigning a new culture there therefore changes the text of every later property read,
        /// while strings already handed out stay as they were. Because the field is a static with a
        /// declaration initializer, it is assigned before GetString can read it. Any exception the
        /// resource lookup throws is not caught here or in GetString, so it reaches the property's
        /// caller.
        /// </summary>
        private static LocalizedResourceStrings.GetStringSignature localizedString = key => AppResources.ResourceManager.GetString(key, AppResources.Culture);
        private static bool fallbackToDefaultLanguage;
        /// <summary>
        /// Every getter in this list follows the same pattern: it returns a fresh lookup for a
        /// string literal that equals the property name. The literal, not the property name, is
        /// what reaches the resources. Renaming the property leaves lookups working, but editing
        /// the literal without renaming the resource entry to match makes the getter fall back to
        /// the key. For example, with no entry for this key, the getter returns
        /// "DIRECTIONS_PIVOT_DIRECTIONS_ITEM_LOADING" itself.
        /// </summary>
        public static string DIRECTIONS_PIVOT_DIRECTIONS_ITEM_LOADING { get { return GetString("DIRECTIONS_PIVOT_DIRECTIONS_ITEM_LOADING"); } }
        public static string WALKNAV_NEXTMANEUVER_REROUTESOON { get { return GetString("WALKNAV_NEXTMANEUVER_REROUTESOON"); } }
        public static string FEEDBACK_TITLE { get { return GetString("FEEDBACK_TITLE"); } }
        public static string PLACE_PIVOT_MESSAGES_PHOTOS_REQUEST_FAIL_MESSAGE { get { return GetString("PLACE_PIVOT_MESSAGES_PHOTOS_REQUEST_FAIL_MESSAGE"); } }
        /// <summary>
        /// The entry's text is returned exactly as stored. This class fills in no values, so any
        /// substitution into a _TEMPLATE entry, such as a minute count, happens in the caller.
        /// Nothing here checks that the translated text still contains whatever the caller expects
        /// to fill in.
        /// </summary>
        public static string DISTANCE_MINUTE_TEMPLATE { get { return GetString("DISTANCE_MINUTE_TEMPLATE"); } }
        public static string PLACE_PIVOT_NEARBY_TITLE { get { return GetString("PLACE_PIVOT_NEARBY_TITLE"); } }
        public static string DIRECTIONS_MANEUVER_TURN_KEEP_MIDDLE { get { return GetString("DIRECTIONS_MANEUVER_TURN_KEEP_MIDDLE"); } }
        public static string FAVORITES_PANO_TITLE_RECENT { get { return GetString("FAVORITES_PANO_TITLE_RECENT"); } }
        public static string WALKNAV_DIALOG_REACHEDDESTINATION_TITLE { get { return GetString("WALKNAV_DIALOG_REACHEDDESTINATION_TITLE"); } }
        public static string INFOBUBBLE_YOURPOSITION { get { return GetString("INFOBUBBLE_YOURPOSITION"); } }
        public static string DIRECTIONS_MANEUVER_PT_GET_OFF_SIMPLIFIED { get { return GetString("DIRECTIONS_MANEUVER_PT_GET_OFF_SIMPLIFIED"); } }
        public static string NEARBY_DISTANCE_STRING_CATEGORY_WITHIN_RADIUS { get { return GetString("NEARBY_DISTANCE_STRING_CATEGORY_WITHIN_RADIUS"); } }
        /// <summary>
        /// Distance templates exist as five separate entries: yard, mile, kilometer, feet and
        /// meter. There are also five short unit labels (FT, M, MI, YD, KM). Choosing the unit for
        /// a given distance, and converting the number, is left entirely to the caller. This class
        /// only supplies the text for the unit it is asked for.
        /// </summary>
        public static string DISTANCE_YARD_TEMPLATE { get { return GetString("DISTANCE_YARD_TEMPLATE"); } }
        public static string MENU_ITEM_ADDFAV { get { return GetString("MENU_ITEM_ADDFAV"); } }
        public static string WHATS_NEW_WALKNAV_DESCRIPTION { get { return GetString("WHATS_NEW_WALKNAV_DESCRIPTION"); } }
        public static string DIRECTIONS_MANEUVER_PT_GET_OFF { get { return GetString("DIRECTIONS_MANEUVER_PT_GET_OFF"); } }
        public static string NEARBY_EXPLORE_PANO_TITLE { get { return GetString("NEARBY_EXPLORE_PANO_TITLE"); } }
        /// <summary>
        /// Singular and plural wordings are separate entries, for example TIME_ONE_HOUR and
        /// TIME_HOURS_TEMPLATE. No plural rule is applied here. A caller showing one hour must pick
        /// TIME_ONE_HOUR itself, or it gets whatever TIME_HOURS_TEMPLATE produces once filled with
        /// 1.
        /// </summary>
        public static string TIME_ONE_HOUR { get { return GetString("TIME_ONE_HOUR"); } }
        public static string DIRECTIONS_SELECT_START { get { return GetString("DIRECTIONS_SELECT_START"); } }
        public static string DIRECTIONS_HEADER_GPS_LOADING_TEXT { get { return GetString("DIRECTIONS_HEADER_GPS_LOADING_TEXT"); } }
        public static string WALKNAV_HEADER_NEXTMANEUVER { get { return GetString("WALKNAV_HEADER_NEXTMANEUVER"); } }
        public static string COMPASS_CALIB_TITLE { get { return GetString("COMPASS_CALIB_TITLE"); } }
        public static string POSITIONING_APP_DISABLED_DIALOG_CAPTION { get { return GetString("POSITIONING_APP_DISABLED_DIALOG_CAPTION"); } }
        /// <summary>
        /// Roundabout exits have one property each, numbered 1 through 11 across this list, and
        /// there is no indexed accessor. A caller holding an exit number must map it to the
        /// matching property or build the key for GetString. For exit 12 no property exists.
        /// GetString("DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_12") returns the resource text if
        /// such an entry exists, otherwise the key string itself.
        /// </summary>
        public static string DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_10 { get { return GetString("DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_10"); } }
        public static string WALKNAV_DIALOG_REACHEDDESTINATION_MESSAGE { get { return GetString("WALKNAV_DIALOG_REACHEDDESTINATION_MESSAGE"); } }
        /// <summary>
        /// The last-sync wording is split into singular entries (1SECOND, 1MINUTE, 1HOUR, 1DAY,
        /// 1MONTH) and plural entries (SECONDS, MINUTES, HOURS, DAYS, MONTHS), each looked up on
        /// its own. Picking the unit and choosing singular or plural from an elapsed time happens
        /// outside this class.
        /// </summary>
        public static string FAVORITES_LASTSYNC_HOURS { get { return GetString("FAVORITES_LASTSYNC_HOURS"); } }
        public static string FAVORITES_LASTSYNC_1MINUTE { get { return GetString("FAVORITES_LASTSYNC_1MINUTE"); } }
        public static string NEARBY_PIN_ERROR_CAPTION { get { return GetString("NEARBY_PIN_ERROR_CAPTION"); } }
        public static string DIRECTIONS_MANEUVER_PT_CHANGE { get { return GetString("DIRECTIONS_MANEUVER_PT_CHANGE"); } }
        public static string MENU_ITEM_SHARE { get { return GetString("MENU_ITEM_SHARE"); } }
        /// <summary>
        /// Weekday names come as seven separate properties, MON through SUN, scattered through this
        /// list. They are not tied to any date type here. Mapping a day value to the right property
        /// is the caller's job, and each name is looked up independently when read.
        /// </summary>
        public static string TIME_DAY_MON { get { return GetString("TIME_DAY_MON"); } }
        public static string POSITIONING_APP_DISABLED_DIALOG_MESSAGE { get { return GetString("POSITIONING_APP_DISABLED_DIALOG_MESSAGE"); } }
        public static string FAVORITES_LASTSYNC_1DAY { get { return GetString("FAVORITES_LASTSYNC_1DAY"); } }
        public static string DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_9 { get { return GetString("DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_9"); } }
        public static string DIRECTIONS_MANEUVER_END { get { return GetString("DIRECTIONS_MANEUVER_END"); } }
        public static string TIME_MINUTES_TEMPLATE_UPPERCASE { get { return GetString("TIME_MINUTES_TEMPLATE_UPPERCASE"); } }
        public static string ADDPHOTO_ROTATE { get { return GetString("ADDPHOTO_ROTATE"); } }
        public static string DISTANCE_MILE_TEMPLATE { get { return GetString("DISTANCE_MILE_TEMPLATE"); } }
        public static string SHARE_TYPE_EMAIL { get { return GetString("SHARE_TYPE_EMAIL"); } }
        public static string DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_2 { get { return GetString("DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_2"); } }
        public static string ALLOW_MAP_ACCESS { get { return GetString("ALLOW_MAP_ACCESS"); } }
        public static string MENU_ITEM_SIGNIN { get { return GetString("MENU_ITEM_SIGNIN"); } }
        public static string PLACE_PIVOT_MESSAGES_NEARBY_REQUEST_FAIL_MESSAGE { get { return GetString("PLACE_PIVOT_MESSAGES_NEARBY_REQUEST_FAIL_MESSAGE"); } }
        public static string SETTING_SHOW_ZOOM_CONTROLS { get { return GetString("SETTING_SHOW_ZOOM_CONTROLS"); } }
        /// <summary>
        /// Entries marked _UPPERCASE are plain lookups like the rest. No case conversion is applied
        /// in this class, so the displayed casing is whatever the resource text for the current
        /// culture contains.
        /// </summary>
        public static string TIME_ONE_DAY_UPPERCASE { get { return GetString("TIME_ONE_DAY_UPPERCASE"); } }
        public static string PLACE_PIVOT_REVIEWS_DAYS_AGO_TEMPLATE { get { return GetString("PLACE_PIVOT_REVIEWS_DAYS_AGO_TEMPLATE"); } }
        public static string POSITIONING_SYSTEM_DISABLED_DIALOG_MESSAGE { get { return GetString("POSITIONING_SYSTEM_DISABLED_DIALOG_MESSAGE"); } }
        public static string GUIDANCE_MANEUVER_ACTION_DISTANCE { get { return GetString("GUIDANCE_MANEUVER_ACTION_DISTANCE"); } }
        public static string DIRECTIONS_HEADER_ERROR_TEXT { get { return GetString("DIRECTIONS_HEADER_ERROR_TEXT"); } }
        public static string DIRECTIONS_MANEUVER_PT_GET_ON_SIMPLIFIED { get { return GetString("DIRECTIONS_MANEUVER_PT_GET_ON_SIMPLIFIED"); } }
        public static string PLACE_PIVOT_REVIEWS_ADDYOUROWN { get { return GetString("PLACE_PIVOT_REVIEWS_ADDYOUROWN"); } }
        public static string WHATS_NEW_UPLOADPHOTO_DESCRIPTION { get { return GetString("WHATS_NEW_UPLOADPHOTO_DESCRIPTION"); } }
        /// <summary>
        /// Caption and message texts for the same dialog are separate entries, each resolved by its
        /// own call. One can be translated while the other falls back to its key name if only one
        /// entry exists for the current culture.
        /// </summary>
        public static string DIRECTIONS_ERROR_NO_PEDESTRIAN_ROUTE_CAPTION { get { return GetString("DIRECTIONS_ERROR_NO_PEDESTRIAN_ROUTE_CAPTION"); } }
        public static string FAVORITES_PANO_RECENT_NORESULTS { get { return GetString("FAVORITES_PANO_RECENT_NORESULTS"); } }
        public static string DIRECTIONS_MANEUVER_TURN_KEEP_LEFT { get { return GetString("DIRECTIONS_MANEUVER_TURN_KEEP_LEFT"); } }
        public static string DISTANCE_KILOMETER_TEMPLATE { get { return GetString("DISTANCE_KILOMETER_TEMPLATE"); } }
        public static string INFOBUBBLE_SELECT { get { return GetString("INFOBUBBLE_SELECT"); } }
        public static string DIRECTIONS_MANEUVER_TURN_SHARPLY_RIGHT { get { return GetString("DIRECTIONS_MANEUVER_TURN_SHARPLY_RIGHT"); } }
        public static string DIRECTIONS_HEADER_LOADING_TEXT { get { return GetString("DIRECTIONS_HEADER_LOADING_TEXT"); } }
        public static string PLACE_PIVOT_ABOUT_TITLE { get { return GetString("PLACE_PIVOT_ABOUT_TITLE"); } }
        public static string ABOUT_TITLE { get { return GetString("ABOUT_TITLE"); } }
        public static string WPMAPS_APP_ABOUT_REPORTAPLACE { get { return GetString("WPMAPS_APP_ABOUT_REPORTAPLACE"); } }
        public static string MENU_ITEM_ABOUT { get { return GetString("MENU_ITEM_ABOUT"); } }
        public static string ADDCONTENT_EDIT_CANCEL { get { return GetString("ADDCONTENT_EDIT_CANCEL"); } }
        public static string PLACE_PIVOT_ABOUT_DIRECTIONS_FROM_THIS_ADDRESS { get { return GetString("PLACE_PIVOT_ABOUT_DIRECTIONS_FROM_THIS_ADDRESS"); } }
        public static string WALKNAV_HEADER_UNKNOWNSTREET { get { return GetString("WALKNAV_HEADER_UNKNOWNSTREET"); } }
        /// <summary>
        /// Compass directions come as eight separate entries: the four cardinal points and the four
        /// diagonals. The caller must turn a heading or bearing into one of these properties; no
        /// angle handling exists here.
        /// </summary>
        public static string DIRECTIONS_MANEUVER_ORIENTATION_NORTH_WEST { get { return GetString("DIRECTIONS_MANEUVER_ORIENTATION_NORTH_WEST"); } }
        public static string PLACE_PIVOT_PHOTOS_TITLE { get { return GetString("PLACE_PIVOT_PHOTOS_TITLE"); } }
        public static string NEARBY_DEFAULT_PANO_TITLE { get { return GetString("NEARBY_DEFAULT_PANO_TITLE"); } }
        /// <summary>
        /// Communication error texts come as CAPTION and MESSAGE pairs, such as the timeout,
        /// no-connection, no-roaming and general-error pairs. Each half is looked up independently,
        /// so callers that show both make two lookups against the same culture at the time of each
        /// read.
        /// </summary>
        public static string COMMUNICATION_CONNECTION_TIMEOUT_CAPTION { get { return GetString("COMMUNICATION_CONNECTION_TIMEOUT_CAPTION"); } }
        public static string NEARBY_LOADING_HEADER { get { return GetString("NEARBY_LOADING_HEADER"); } }
        public static string MENU_ITEM_REMFAV { get { return GetString("MENU_ITEM_REMFAV"); } }
        public static string MENU_ITEM_FEEDBACK { get { return GetString("MENU_ITEM_FEEDBACK"); } }
        public static string MENU_ITEM_SIGNOUT { get { return GetString("MENU_ITEM_SIGNOUT"); } }
        public static string WPMAPS_WELCOME_TERMS { get { return GetString("WPMAPS_WELCOME_TERMS"); } }
        public static string WHATS_NEW_TRAFFIC_HEADING { get { return GetString("WHATS_NEW_TRAFFIC_HEADING"); } }
        public static string FAVORITES_NORESULTS { get { return GetString("FAVORITES_NORESULTS"); } }
        public static string WHATS_NEW_TITLE { get { return GetString("WHATS_NEW_TITLE"); } }
        public static string DIRECTIONS_HEADER_ROUTE_INFO_TRANSFERS_TEMPLATE { get { return GetString("DIRECTIONS_HEADER_ROUTE_INFO_TRANSFERS_TEMPLATE"); } }
        public static string DIRECTIONS_MANEUVER_ORIENTATION_EAST { get { return GetString("DIRECTIONS_MANEUVER_ORIENTATION_EAST"); } }
        public static string DIRECTIONS_PIVOT_ROUTE_ITEM_TITLE { get { return GetString("DIRECTIONS_PIVOT_ROUTE_ITEM_TITLE"); } }
        public static string WHATS_NEW_ROUTEPLANNER_HEADING { get { return GetString("WHATS_NEW_ROUTEPLANNER_HEADING"); } }
        public static string DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_6 { get { return GetString("DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_6"); } }
        public static string APP_BAR_PLACES { get { return GetString("APP_BAR_PLACES"); } }
        public static string ADDPHOTO_HEADLINE { get { return GetString("ADDPHOTO_HEADLINE"); } }
        public static string SEARCH_HEADER_LOADING_TEXT { get { return GetString("SEARCH_HEADER_LOADING_TEXT"); } }
        public static string DIRECTIONS_MANEUVER_HEAD_TO_SIMPLIFIED { get { return GetString("DIRECTIONS_MANEUVER_HEAD_TO_SIMPLIFIED"); } }
        public static string NEARBY_HEADER_NO_RESULTS { get { return GetString("NEARBY_HEADER_NO_RESULTS"); } }
        public static string TIME_DAY_SUN { get { return GetString("TIME_DAY_SUN"); } }
        public static string TIME_HOURS_TEMPLATE { get { return GetString("TIME_HOURS_TEMPLATE"); } }
        public static string PLACE_PIVOT_ABOUT_DIRECTIONS_TO_HERE { get { return GetString("PLACE_PIVOT_ABOUT_DIRECTIONS_TO_HERE"); } }
        public static string DIRECTIONS_MANEUVER_ARRIVAL_RIGHT { get { return GetString("DIRECTIONS_MANEUVER_ARRIVAL_RIGHT"); } }
        public static string ADDREVIEW_INPUTFIELD_DEFAULTTEXT { get { return GetString("ADDREVIEW_INPUTFIELD_DEFAULTTEXT"); } }
        public static string SETTINGS_TITLE { get { return GetString("SETTINGS_TITLE"); } }
        public static string DIRECTIONS_MANEUVER_NAME_CHANGE { get { return GetString("DIRECTIONS_MANEUVER_NAME_CHANGE"); } }
        public static string SETTINGS_MANAGEMAPS_BUTTON_402PX { get { return GetString("SETTINGS_MANAGEMAPS_BUTTON_402PX"); } }
        public static string ADDCONTENT_EDIT_SEND { get { return GetString("ADDCONTENT_EDIT_SEND"); } }
        public static string DIRECTIONS_MANEUVER_PT_TRAVEL { get { return GetString("DIRECTIONS_MANEUVER_PT_TRAVEL"); } }
        public static string FAVORITES_LASTSYNC_1MONTH { get { return GetString("FAVORITES_LASTSYNC_1MONTH"); } }
        public static string DIRECTIONS_ERROR_GPS_FAILED_CAPTION { get { return GetString("DIRECTIONS_ERROR_GPS_FAILED_CAPTION"); } }
        public static string DEALS_PLACEPIVOT_LINK_NOWEBSITE { get { return GetString("DEALS_PLACEPIVOT_LINK_NOWEBSITE"); } }
        public static string ADDPHOTO_CUSTOM_ATTRIBUTION_DEVICENAME { get { return GetString("ADDPHOTO_CUSTOM_ATTRIBUTION_DEVICENAME"); } }
        public static string SHARE_TITLE { get { return GetString("SHARE_TITLE"); } }
        public static string FAVORITES_SIGNING_IN { get { return GetString("FAVORITES_SIGNING_IN"); } }
        public static string DIRECTIONS_MANEUVER_CONTINUE { get { return GetString("DIRECTIONS_MANEUVER_CONTINUE"); } }
        public static string APP_BAR_FAVORITES { get { return GetString("APP_BAR_FAVORITES"); } }
        public static string PLACE_PIVOT_ABOUT_DIRECTIONS_ADDRESS { get { return GetString("PLACE_PIVOT_ABOUT_DIRECTIONS_ADDRESS"); } }
        public static string PLACE_PIVOT_ABOUT_PHONE { get { return GetString("PLACE_PIVOT_ABOUT_PHONE"); } }
        public static string DISTANCE_UNIT_FT { get { return GetString("DISTANCE_UNIT_FT"); } }
        public static string PLACE_SEARCH_NO_RESULTS_MESSAGE { get { return GetString("PLACE_SEARCH_NO_RESULTS_MESSAGE"); } }
        public static string ADDCONTENT_CHINA_MESSAGE { get { return GetString("ADDCONTENT_CHINA_MESSAGE"); } }
        public static string NEARBY_DISTANCE_STRING_PLACE_WITHIN_RADIUS { get { return GetString("NEARBY_DISTANCE_STRING_PLACE_WITHIN_RADIUS"); } }
        public static string TIME_DAYS_TEMPLATE { get { return GetString("TIME_DAYS_TEMPLATE"); } }
        public static string WHATS_NEW_WRITEREVIEW_DESCRIPTION { get { return GetString("WHATS_NEW_WRITEREVIEW_DESCRIPTION"); } }
        public static string DIRECTIONS_MANEUVER_ORIENTATION_SOUTH { get { return GetString("DIRECTIONS_MANEUVER_ORIENTATION_SOUTH"); } }
        public static string DIRECTIONS_ERROR_NO_ROUTE_MESSAGE { get { return GetString("DIRECTIONS_ERROR_NO_ROUTE_MESSAGE"); } }
        public static string DIRECTIONS_MANEUVER_PT_GET_ON_HERE { get { return GetString("DIRECTIONS_MANEUVER_PT_GET_ON_HERE"); } }
        public static string FAVORITES_EDIT_CANCEL { get { return GetString("FAVORITES_EDIT_CANCEL"); } }
        public static string WPMAPS_APP_REPORTAPLACE_TITLE { get { return GetString("WPMAPS_APP_REPORTAPLACE_TITLE"); } }
        public static string DIRECTIONS_ERROR_GPS_DISABLED_MESSAGE { get { return GetString("DIRECTIONS_ERROR_GPS_DISABLED_MESSAGE"); } }
        public static string DIRECTIONS_HEADER_ROUTE_INFO_TRANSFER_TEMPLATE { get { return GetString("DIRECTIONS_HEADER_ROUTE_INFO_TRANSFER_TEMPLATE"); } }
        public static string LOADING_CAPTION { get { return GetString("LOADING_CAPTION"); } }
        public static string WHATS_NEW_DEAL_HEADING { get { return GetString("WHATS_NEW_DEAL_HEADING"); } }
        public static string WALKNAV_HEADER_NOTIFICATION_NOGPS { get { return GetString("WALKNAV_HEADER_NOTIFICATION_NOGPS"); } }
        public static string FAVOURITES_SYNCHRONIZING { get { return GetString("FAVOURITES_SYNCHRONIZING"); } }
        public static string DIRECTIONS_MANEUVER_PT_TRAVEL_SIMPLIFIED { get { return GetString("DIRECTIONS_MANEUVER_PT_TRAVEL_SIMPLIFIED"); } }
        public static string COMMUNICATION_NO_CONNECTION_CAPTION { get { return GetString("COMMUNICATION_NO_CONNECTION_CAPTION"); } }
        public static string WHATS_NEW_DEAL_DESCRIPTION { get { return GetString("WHATS_NEW_DEAL_DESCRIPTION"); } }
        public static string WALKNAV_HEADER_NOTIFICATION_UPDATEROUTE { get { return GetString("WALKNAV_HEADER_NOTIFICATION_UPDATEROUTE"); } }
        public static string DIRECTIONS_MANEUVER_ARRIVAL_LEFT { get { return GetString("DIRECTIONS_MANEUVER_ARRIVAL_LEFT"); } }
        public static string TOGGLE_SWITCH_ON_OFF { get { return GetString("TOGGLE_SWITCH_ON_OFF"); } }
        public static string DIRECTIONS_PIVOT_ROUTE_ITEM_DRIVE { get { return GetString("DIRECTIONS_PIVOT_ROUTE_ITEM_DRIVE"); } }
        /// <summary>
        /// MAPS_, NOKIA_ and NOKIA_MAPS_ each have NORMAL, UPPERCASE and LOWERCASE variants stored
        /// as independent entries. The variants are not derived from one another in code, so a
        /// change to one entry's text does not carry over to its siblings.
        /// </summary>
        public static string MAPS_NORMAL { get { return GetString("MAPS_NORMAL"); } }
        public static string DIRECTIONS_TRANSPORTATION_DRIVE { get { return GetString("DIRECTIONS_TRANSPORTATION_DRIVE"); } }
        public static string TIME_ONE_DAY { get { return GetString("TIME_ONE_DAY"); } }
        public static string ROUTE_SHARE_ALTERNITIVE_MESSAGE_TEMPLATE { get { return GetString("ROUTE_SHARE_ALTERNITIVE_MESSAGE_TEMPLATE"); } }
        public static string DIRECTIONS_ERROR_GPS_DISABLED_CAPTION { get { return GetString("DIRECTIONS_ERROR_GPS_DISABLED_CAPTION"); } }
        public static string TIME_DAYS_TEMPLATE_UPPERCASE { get { return GetString("TIME_DAYS_TEMPLATE_UPPERCASE"); } }
        public static string UPLOAD_PHOTO_WRONG_FILE_CAPTION { get { return GetString("UPLOAD_PHOTO_WRONG_FILE_CAPTION"); } }
        public static string ADDREVIEW_INPUTFIELD_LABEL_EDITING { get { return GetString("ADDREVIEW_INPUTFIELD_LABEL_EDITING"); } }
        public static string MAP_OPTIONS_TITLE { get { return GetString("MAP_OPTIONS_TITLE"); } }
        public static string FAVORITES_SIGNING_OUT { get { return GetString("FAVORITES_SIGNING_OUT"); } }
        public static string FAVORITES_LASTSYNC_SECONDS { get { return GetString("FAVORITES_LASTSYNC_SECONDS"); } }
        public static string ADDREVIEW_INPUTFIELD_LABEL { get { return GetString("ADDREVIEW_INPUTFIELD_LABEL"); } }
        public static string PLACE_PIVOT_ABOUT_EMAIL { get { return GetString("PLACE_PIVOT_ABOUT_EMAIL"); } }
        public static string PLACE_PIVOT_PHOTOS_ADDYOUROWN { get { return GetString("PLACE_PIVOT_PHOTOS_ADDYOUROWN"); } }
        public static string ADDPHOTO_CUSTOM_ATTRIBUTION { get { return GetString("ADDPHOTO_CUSTOM_ATTRIBUTION"); } }
        public static string TIME_MINUTES_TEMPLATE { get { return GetString("TIME_MINUTES_TEMPLATE"); } }
        public static string DISTANCE_UNIT_M { get { return GetString("DISTANCE_UNIT_M"); } }
        public static string GUIDANCE_NEXTMANEUVER_DISTANCE { get { return GetString("GUIDANCE_NEXTMANEUVER_DISTANCE"); } }
        public static string NOKIA_UPPERCASE { get { return GetString("NOKIA_UPPERCASE"); } }
        public static string FAVORITES_EDIT_TITLE { get { return GetString("FAVORITES_EDIT_TITLE"); } }
        public static string WHATS_NEW_FAVOURITES_DESCRIPTION { get { return GetString("WHATS_NEW_FAVOURITES_DESCRIPTION"); } }
        public static string DIRECTIONS_STARTNAV_LABEL_TEMPLATE { get { return GetString("DIRECTIONS_STARTNAV_LABEL_TEMPLATE"); } }
        public static string DIRECTIONS_MYPOSITION { get { return GetString("DIRECTIONS_MYPOSITION"); } }
        public static string TOGGLE_SWITCH_YES_NO { get { return GetString("TOGGLE_SWITCH_YES_NO"); } }
        public static string DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_5 { get { return GetString("DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_5"); } }
        public static string COMMUNICATION_GENERAL_ERROR_CAPTION { get { return GetString("COMMUNICATION_GENERAL_ERROR_CAPTION"); } }
        public static string DIRECTIONS_ERROR_NO_ROUTE_CAPTION { get { return GetString("DIRECTIONS_ERROR_NO_ROUTE_CAPTION"); } }
        public static string PLACE_PIVOT_ABOUT_SEEMORE { get { return GetString("PLACE_PIVOT_ABOUT_SEEMORE"); } }
        public static string DIRECTIONS_MANEUVER_LEFT { get { return GetString("DIRECTIONS_MANEUVER_LEFT"); } }
        public static string DEALS_RESULTS_PIVOTTITLE { get { return GetString("DEALS_RESULTS_PIVOTTITLE"); } }
        public static string DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_11 { get { return GetString("DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_11"); } }
        public static string PLACE_SHARE_MESSAGE { get { return GetString("PLACE_SHARE_MESSAGE"); } }
        public static string DIRECTIONS_MANEUVER_ORIENTATION_NORTH { get { return GetString("DIRECTIONS_MANEUVER_ORIENTATION_NORTH"); } }
        public static string SETTINGS_CLEAR_HISTORY { get { return GetString("SETTINGS_CLEAR_HISTORY"); } }
        public static string DIRECTIONS_SELECT_DESTINATION { get { return GetString("DIRECTIONS_SELECT_DESTINATION"); } }
        public static string ADDCONTENT_REVIEW_CHINA_MESSAGE { get { return GetString("ADDCONTENT_REVIEW_CHINA_MESSAGE"); } }
        public static string APP_BAR_MYPLACES { get { return GetString("APP_BAR_MYPLACES"); } }
        public static string MYPLACES_PANO_TITLE { get { return GetString("MYPLACES_PANO_TITLE"); } }
        public static string TIME_DAY_WED { get { return GetString("TIME_DAY_WED"); } }
        public static string WALKNAV_DIALOG_REACHEDDESTINATION_MESSAGE_ADDRESS { get { return GetString("WALKNAV_DIALOG_REACHEDDESTINATION_MESSAGE_ADDRESS"); } }
        public static string DIRECTIONS_MANEUVER_HEAD_TO { get { return GetString("DIRECTIONS_MANEUVER_HEAD_TO"); } }
        public static string DIRECTIONS_PIVOT_DIRECTIONS_ITEM_TITLE { get { return GetString("DIRECTIONS_PIVOT_DIRECTIONS_ITEM_TITLE"); } }
        public static string NOKIA_LOWERCASE { get { return GetString("NOKIA_LOWERCASE"); } }
        public static string WPMAPS_APP_REPORTAPLACE_INSTRUCTIONS { get { return GetString("WPMAPS_APP_REPORTAPLACE_INSTRUCTIONS"); } }
        public static string SETTINGS_LEARN_MORE_URL_TEXT { get { return GetString("SETTINGS_LEARN_MORE_URL_TEXT"); } }
        public static string ADDCONTENT_PHOTO_CHINA_MESSAGE { get { return GetString("ADDCONTENT_PHOTO_CHINA_MESSAGE"); } }
        public static string DIRECTIONS_LIST_STREET_TEMPLATE { get { return GetString("DIRECTIONS_LIST_STREET_TEMPLATE"); } }
        public static string NEARBY_POPULAR_PANO_TITLE { get { return GetString("NEARBY_POPULAR_PANO_TITLE"); } }
        public static string WHATS_NEW_TRAFFIC_DESCRIPTION { get { return GetString("WHATS_NEW_TRAFFIC_DESCRIPTION"); } }
        public static string WHATS_NEW_ROUTEPLANNER_DESCRIPTION { get { return GetString("WHATS_NEW_ROUTEPLANNER_DESCRIPTION"); } }
        public static string FAVORITES_LASTSYNC_MINUTES { get { return GetString("FAVORITES_LASTSYNC_MINUTES"); } }
        public static string DIRECTIONS_MANEUVER_TURN_SLIGHTLY_RIGHT { get { return GetString("DIRECTIONS_MANEUVER_TURN_SLIGHTLY_RIGHT"); } }
        public static string AVAILABLE_SOON { get { return GetString("AVAILABLE_SOON"); } }
        public static string WP_MAPS_NO_PHOTOS_MESSAGE { get { return GetString("WP_MAPS_NO_PHOTOS_MESSAGE"); } }
        public static string DIRECTIONS_MANEUVER_TURN_RIGHT { get { return GetString("DIRECTIONS_MANEUVER_TURN_RIGHT"); } }
        public static string WHATS_NEW_OFFLINEMAPS_DESCRIPTION { get { return GetString("WHATS_NEW_OFFLINEMAPS_DESCRIPTION"); } }
        public static string DIRECTIONS_ERROR_GPS_FAILED_MESSAGE { get { return GetString("DIRECTIONS_ERROR_GPS_FAILED_MESSAGE"); } }
        public static string DIRECTIONS_MANEUVER_ORIENTATION_SOUTH_EAST { get { return GetString("DIRECTIONS_MANEUVER_ORIENTATION_SOUTH_EAST"); } }
        /// <summary>
        /// These unit-system entries are labels only. This class does not read or store which unit
        /// system is selected, and returns the same text regardless of any setting.
        /// </summary>
        public static string SETTING_UNITS_IMPERIAL_UK { get { return GetString("SETTING_UNITS_IMPERIAL_UK"); } }
        public static string FAVORITES_SYNC_COMPLETE { get { return GetString("FAVORITES_SYNC_COMPLETE"); } }
        public static string DIRECTIONS_MANEUVER_LEAVE_HIGHWAY { get { return GetString("DIRECTIONS_MANEUVER_LEAVE_HIGHWAY"); } }
        public static string TIME_UNIT_DAY { get { return GetString("TIME_UNIT_DAY"); } }
        public static string MAP_OPTIONS_TYPE_TRAFFIC { get { return GetString("MAP_OPTIONS_TYPE_TRAFFIC"); } }
        public static string SETTING_SHOW_FAV_ON_MAP { get { return GetString("SETTING_SHOW_FAV_ON_MAP"); } }
        public static string WHATS_NEW_OFFLINEMAPS_HEADING { get { return GetString("WHATS_NEW_OFFLINEMAPS_HEADING"); } }
        public static string SETTING_UNITS_IMPERIAL_US { get { return GetString("SETTING_UNITS_IMPERIAL_US"); } }
        /// <summary>
        /// APP_NAME and APPLICATION_TITLE are distinct keys with distinct entries. Nothing here
        /// keeps their texts in step, so each reflects only its own resource entry.
        /// </summary>
        public static string APP_NAME { get { return GetString("APP_NAME"); } }
        public static string ABOUT_WHATS_NEW { get { return GetString("ABOUT_WHATS_NEW"); } }
        public static string DIRECTIONS_MANEUVER_UTURN { get { return GetString("DIRECTIONS_MANEUVER_UTURN"); } }
        public static string DIRECTIONS_MANEUVER_ORIENTATION_SOUTH_WEST { get { return GetString("DIRECTIONS_MANEUVER_ORIENTATION_SOUTH_WEST"); } }
        public static string DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_3 { get { return GetString("DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_3"); } }
        public static string ABOUT_VERSION { get { return GetString("ABOUT_VERSION"); } }
        public static string WPMAPS_APP_BUTTON_CANCEL_204PX { get { return GetString("WPMAPS_APP_BUTTON_CANCEL_204PX"); } }
        public static string INFOBUBBLE_SEARCHING_MYPOSITION { get { return GetString("INFOBUBBLE_SEARCHING_MYPOSITION"); } }
        public static string PLACE_UNKNOWN_PLACE { get { return GetString("PLACE_UNKNOWN_PLACE"); } }
        public static string DIRECTIONS_ERROR_NO_PT_IN_ROUTE_MESSAGE { get { return GetString("DIRECTIONS_ERROR_NO_PT_IN_ROUTE_MESSAGE"); } }
        public static string RATEANDREVIEW_HEADLINE { get { return GetString("RATEANDREVIEW_HEADLINE"); } }
        public static string ROUTE_SHARE_MESSAGE_SUBJECT { get { return GetString("ROUTE_SHARE_MESSAGE_SUBJECT"); } }
        public static string NEARBY_LOADING_POPULAR_HEADER { get { return GetString("NEARBY_LOADING_POPULAR_HEADER"); } }
        public static string COMMUNICATION_NO_CONNECTION_MESSAGE { get { return GetString("COMMUNICATION_NO_CONNECTION_MESSAGE"); } }
        public static string ADDCONTENT_SENDING { get { return GetString("ADDCONTENT_SENDING"); } }
        public static string FAVORITES_PANO_TITLE_FAVORITES { get { return GetString("FAVORITES_PANO_TITLE_FAVORITES"); } }
        public static string MAPS_UPPERCASE { get { return GetString("MAPS_UPPERCASE"); } }
        public static string MAP_OPTIONS_TYPE_SATELLITE { get { return GetString("MAP_OPTIONS_TYPE_SATELLITE"); } }
        public static string TIME_HOURS_TEMPLATE_UPPERCASE { get { return GetString("TIME_HOURS_TEMPLATE_UPPERCASE"); } }
        public static string PLACE_PIVOT_ABOUT_CATEGORY { get { return GetString("PLACE_PIVOT_ABOUT_CATEGORY"); } }
        public static string FAVORITES_LASTSYNC_DAYS { get { return GetString("FAVORITES_LASTSYNC_DAYS"); } }
        public static string PLACE_PIVOT_ABOUT_DIRECTIONS { get { return GetString("PLACE_PIVOT_ABOUT_DIRECTIONS"); } }
        public static string ROUTE_SHARE_MESSAGE_TEMPLATE { get { return GetString("ROUTE_SHARE_MESSAGE_TEMPLATE"); } }
        public static string DIRECTIONS_MANEUVER_DRIVE_TO_SIMPLIFIED { get { return GetString("DIRECTIONS_MANEUVER_DRIVE_TO_SIMPLIFIED"); } }
        public static string ADDCONTENT_ERROR_MESSAGE { get { return GetString("ADDCONTENT_ERROR_MESSAGE"); } }
        public static string DEALS_PLACEPIVOT_LINK { get { return GetString("DEALS_PLACEPIVOT_LINK"); } }
        public static string DIRECTIONS_MANEUVER_START { get { return GetString("DIRECTIONS_MANEUVER_START"); } }
        public static string WALKNAV_HEADER_NOTIFICATION_LOADINGGUIDANCE { get { return GetString("WALKNAV_HEADER_NOTIFICATION_LOADINGGUIDANCE"); } }
        public static string WPMAPS_APP_ADDPHOTO_GALLERY_LOCKED_MESSAGE { get { return GetString("WPMAPS_APP_ADDPHOTO_GALLERY_LOCKED_MESSAGE"); } }
        public static string DIRECTIONS_PIVOT_ROUTE_ITEM_TO { get { return GetString("DIRECTIONS_PIVOT_ROUTE_ITEM_TO"); } }
        public static string WHATS_NEW_COMPASS_DESCRIPTION { get { return GetString("WHATS_NEW_COMPASS_DESCRIPTION"); } }
        public static string COMMA_SEPARATED_VARIABLES { get { return GetString("COMMA_SEPARATED_VARIABLES"); } }
        public static string WHATS_NEW_WALKNAV_HEADING { get { return GetString("WHATS_NEW_WALKNAV_HEADING"); } }
        public static string MAPS_LOWERCASE { get { return GetString("MAPS_LOWERCASE"); } }
        public static string NOKIA_NORMAL { get { return GetString("NOKIA_NORMAL"); } }
        public static string PLACE_PIVOT_MESSAGES_GUIDES_REQUEST_FAIL_MESSAGE { get { return GetString("PLACE_PIVOT_MESSAGES_GUIDES_REQUEST_FAIL_MESSAGE"); } }
        public static string SEARCH_NEARBY_PLACES { get { return GetString("SEARCH_NEARBY_PLACES"); } }
        public static string SHARE_TYPE_POST_SOCIALNETWORKS { get { return GetString("SHARE_TYPE_POST_SOCIALNETWORKS"); } }
        public static string PLACE_PIVOT_ABOUT_DIRECTIONS_FROM_THIS_ORIGIN_TEMPLATE { get { return GetString("PLACE_PIVOT_ABOUT_DIRECTIONS_FROM_THIS_ORIGIN_TEMPLATE"); } }
        public static string PLACE_PIVOT_ABOUT_DIRECTIONS_FROM_HERE { get { return GetString("PLACE_PIVOT_ABOUT_DIRECTIONS_FROM_HERE"); } }
        public static string WPMAPS_WELCOME_GENERALNOTICE { get { return GetString("WPMAPS_WELCOME_GENERALNOTICE"); } }
        public static string APPLICATION_TITLE { get { return GetString("APPLICATION_TITLE"); } }
        public static string NEARBY_PIN_ERROR_MESSAGE { get { return GetString("NEARBY_PIN_ERROR_MESSAGE"); } }
        public static string MAP_OPTIONS_TYPE_MAP { get { return GetString("MAP_OPTIONS_TYPE_MAP"); } }
        public static string APPNAME_NOKIADRIVE_NORMALCASE { get { return GetString("APPNAME_NOKIADRIVE_NORMALCASE"); } }
        public static string DIRECTIONS_ERROR_NO_PT_IN_ROUTE_CAPTION { get { return GetString("DIRECTIONS_ERROR_NO_PT_IN_ROUTE_CAPTION"); } }
        public static string DIRECTIONS_MANEUVER_TURN_LEFT { get { return GetString("DIRECTIONS_MANEUVER_TURN_LEFT"); } }
        public static string DEALS_PLACEPIVOT_LINK_ALT { get { return GetString("DEALS_PLACEPIVOT_LINK_ALT"); } }
        public static string NOKIA_MAPS_UPPERCASE { get { return GetString("NOKIA_MAPS_UPPERCASE"); } }
        public static string WALKNAV_DIALOG_STOPNAV_TITLE { get { return GetString("WALKNAV_DIALOG_STOPNAV_TITLE"); } }
        public static string TIME_UNIT_DAYS { get { return GetString("TIME_UNIT_DAYS"); } }
        public static string DIRECTIONS_PIVOT_ROUTE_ITEM_FROM { get { return GetString("DIRECTIONS_PIVOT_ROUTE_ITEM_FROM"); } }
        public static string DIALOG_SIGNOUT_CONFIRM_MESSAGE { get { return GetString("DIALOG_SIGNOUT_CONFIRM_MESSAGE"); } }
        public static string DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_7 { get { return GetString("DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_7"); } }
        public static string WHATS_NEW_COMPASS_HEADING { get { return GetString("WHATS_NEW_COMPASS_HEADING"); } }
        public static string DIRECTIONS_ANOTHER_LOCATION { get { return GetString("DIRECTIONS_ANOTHER_LOCATION"); } }
        public static string WHATS_NEW_FAVOURITES_HEADING { get { return GetString("WHATS_NEW_FAVOURITES_HEADING"); } }
        public static string DIRECTIONS_MANEUVER_PT_TRAVEL_START_SIMPLIFIED { get { return GetString("DIRECTIONS_MANEUVER_PT_TRAVEL_START_SIMPLIFIED"); } }
        public static string DISTANCE_FEET_TEMPLATE { get { return GetString("DISTANCE_FEET_TEMPLATE"); } }
        public static string DEALS_PLACEPIVOT_HEADING { get { return GetString("DEALS_PLACEPIVOT_HEADING"); } }
        public static string DIRECTIONS_MANEUVER_PT_TRAVEL_START { get { return GetString("DIRECTIONS_MANEUVER_PT_TRAVEL_START"); } }
        public static string DIRECTIONS_MANEUVER_ENTER_FERRY { get { return GetString("DIRECTIONS_MANEUVER_ENTER_FERRY"); } }
        public static string TIME_UNIT_MIN { get { return GetString("TIME_UNIT_MIN"); } }
        public static string SETTING_SEND_FEEDBACK { get { return GetString("SETTING_SEND_FEEDBACK"); } }
        public static string WALKNAV_HEADER_MYLOCATION { get { return GetString("WALKNAV_HEADER_MYLOCATION"); } }
        public static string TIME_ONE_HOUR_UPPERCASE { get { return GetString("TIME_ONE_HOUR_UPPERCASE"); } }
        public static string COMMUNICATION_GENERAL_ERROR_MESSAGE { get { return GetString("COMMUNICATION_GENERAL_ERROR_MESSAGE"); } }
        public static string SHARE_TYPE_SMS { get { return GetString("SHARE_TYPE_SMS"); } }
        public static string NOKIA_MAPS_NORMAL { get { return GetString("NOKIA_MAPS_NORMAL"); } }
        public static string FAVORITES_LASTSYNC_MONTHS { get { return GetString("FAVORITES_LASTSYNC_MONTHS"); } }
        public static string TIME_DAY_TUE { get { return GetString("TIME_DAY_TUE"); } }
        public static string PLACE_PIVOT_ABOUT_WEBSITE { get { return GetString("PLACE_PIVOT_ABOUT_WEBSITE"); } }
        public static string WPMAPS_WELCOME_PRIVACY { get { return GetString("WPMAPS_WELCOME_PRIVACY"); } }
        public static string PLACE_PIVOT_GUIDES_TITLE { get { return GetString("PLACE_PIVOT_GUIDES_TITLE"); } }
        public static string DISTANCE_UNIT_MI { get { return GetString("DISTANCE_UNIT_MI"); } }
        public static string SETTING_UNITS { get { return GetString("SETTING_UNITS"); } }
        public static string WALKNAV_HEADER_ROUTEOVERVIEW { get { return GetString("WALKNAV_HEADER_ROUTEOVERVIEW"); } }
        public static string ADDCONTENT_INCOMPLETE { get { return GetString("ADDCONTENT_INCOMPLETE"); } }
        public static string SETTING_USE_MY_LOCATION { get { return GetString("SETTING_USE_MY_LOCATION"); } }
        public static string APP_BAR_SEARCH { get { return GetString("APP_BAR_SEARCH"); } }
        public static string SETTING_UNITS_METRIC { get { return GetString("SETTING_UNITS_METRIC"); } }
        public static string MAP_OPTIONS_TYPE_TRANSIT { get { return GetString("MAP_OPTIONS_TYPE_TRANSIT"); } }
        public static string ROUTE_SHARE_MESSAGE_PLANNEDROUTE { get { return GetString("ROUTE_SHARE_MESSAGE_PLANNEDROUTE"); } }
        /// <summary>
        /// The key literal here is spelled letter for letter like the property name, as in every
        /// getter. The resource entry must use that same spelling for the lookup to succeed. If the
        /// literal and the entry are changed separately, the getter returns the literal itself.
        /// </summary>
        public static string DIRECTIONS_MANEVUER_RIGHT { get { return GetString("DIRECTIONS_MANEVUER_RIGHT"); } }
        public static string PLACE_OUTSIDE_MAP { get { return GetString("PLACE_OUTSIDE_MAP"); } }
        public static string NEARBY_DISTANCE_STRING_PLACE_AROUND { get { return GetString("NEARBY_DISTANCE_STRING_PLACE_AROUND"); } }
        public static string DIRECTIONS_MANEUVER_ENTER_HIGHWAY { get { return GetString("DIRECTIONS_MANEUVER_ENTER_HIGHWAY"); } }
        public static string DIRECTIONS_MANEUVER_ORIENTATION_WEST { get { return GetString("DIRECTIONS_MANEUVER_ORIENTATION_WEST"); } }
        public static string MENU_ITEM_SETTINGS { get { return GetString("MENU_ITEM_SETTINGS"); } }
        public static string COMMUNICATION_NO_ROAMING_CAPTION { get { return GetString("COMMUNICATION_NO_ROAMING_CAPTION"); } }
        public static string MENU_ITEM_DIRECTIONS { get { return GetString("MENU_ITEM_DIRECTIONS"); } }
        public static string WP_MAPS_NO_REVIEWS_MESSAGE { get { return GetString("WP_MAPS_NO_REVIEWS_MESSAGE"); } }
        public static string UPLOAD_PHOTO_WRONG_FILE_TYPE_MESSAGE { get { return GetString("UPLOAD_PHOTO_WRONG_FILE_TYPE_MESSAGE"); } }
        public static string ADDREVIEW_HEADLINE { get { return GetString("ADDREVIEW_HEADLINE"); } }
        public static string NOKIA_MAPS_LOWERCASE { get { return GetString("NOKIA_MAPS_LOWERCASE"); } }
        public static string WPMAPS_WELCOME_DATACOLLECTION { get { return GetString("WPMAPS_WELCOME_DATACOLLECTION"); } }
        public static string DIRECTIONS_MANEUVER_TURN_SLIGHTLY_LEFT { get { return GetString("DIRECTIONS_MANEUVER_TURN_SLIGHTLY_LEFT"); } }
        public static string PLACE_PIVOT_MESSAGES_REVIEWS_REQUEST_FAIL_MESSAGE { get { return GetString("PLACE_PIVOT_MESSAGES_REVIEWS_REQUEST_FAIL_MESSAGE"); } }
        public static string DIRECTIONS_HEADER_ROUTE_PICKER_TEXT { get { return GetString("DIRECTIONS_HEADER_ROUTE_PICKER_TEXT"); } }
        public static string ABOUT_SUPPORT { get { return GetString("ABOUT_SUPPORT"); } }
        public static string DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_4 { get { return GetString("DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_4"); } }
        public static string TIME_DAY_FRI { get { return GetString("TIME_DAY_FRI"); } }
        public static string WHATS_NEW_SHAREROUTE_HEADING { get { return GetString("WHATS_NEW_SHAREROUTE_HEADING"); } }
        public static string APPNAME_NOKIATRANSPORT_NORMALCASE { get { return GetString("APPNAME_NOKIATRANSPORT_NORMALCASE"); } }
        public static string DIRECTIONS_MANEUVER_TURN_KEEP_RIGHT { get { return GetString("DIRECTIONS_MANEUVER_TURN_KEEP_RIGHT"); } }
        public static string WHATS_NEW_SHAREROUTE_DESCRIPTION { get { return GetString("WHATS_NEW_SHAREROUTE_DESCRIPTION"); } }
        public static string COMMUNICATION_CONNECTION_TIMEOUT_MESSAGE { get { return GetString("COMMUNICATION_CONNECTION_TIMEOUT_MESSAGE"); } }
        public static string DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_1 { get { return GetString("DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_1"); } }
        public static string UPLOAD_PHOTO_FILE_SIZE_TOO_BIG_CAPTION_MESSAGE { get { return GetString("UPLOAD_PHOTO_FILE_SIZE_TOO_BIG_CAPTION_MESSAGE"); } }
        public static string INFOBUBBLE_PICKER_SELECT { get { return GetString("INFOBUBBLE_PICKER_SELECT"); } }
        public static string WPMAPS_WELCOME_PRIVACY_LINK { get { return GetString("WPMAPS_WELCOME_PRIVACY_LINK"); } }
        /// <summary>
        /// As everywhere in this list, the literal passed to GetString must match the resource
        /// entry name as written. A mismatch does not throw; it shows the key text on screen.
        /// </summary>
        public static string WPMAPS_MAP_OPTIONS_LABLES { get { return GetString("WPMAPS_MAP_OPTIONS_LABLES"); } }
        public static string WALKNAV_FINISH_BUTTONTEXT_402PX { get { return GetString("WALKNAV_FINISH_BUTTONTEXT_402PX"); } }
        public static string DISTANCE_UNIT_YD { get { return GetString("DISTANCE_UNIT_YD"); } }
        public static string UPLOAD_PHOTO_DIMENSIONS_TOO_SMALL_MESSAGE { get { return GetString("UPLOAD_PHOTO_DIMENSIONS_TOO_SMALL_MESSAGE"); } }
        public static string MENU_ITEM_SYNC { get { return GetString("MENU_ITEM_SYNC"); } }
        public static string ADDCONTENT_ERROR_CAPTION { get { return GetString("ADDCONTENT_ERROR_CAPTION"); } }
        public static string WPMAPS_APP_ADDPHOTO_GALLERY_LOCKED_TITLE { get { return GetString("WPMAPS_APP_ADDPHOTO_GALLERY_LOCKED_TITLE"); } }
        public static string DISTANCE_METER_TEMPLATE { get { return GetString("DISTANCE_METER_TEMPLATE"); } }
        public static string POSITIONING_SYSTEM_DISABLED_DIALOG_CAPTION { get { return GetString("POSITIONING_SYSTEM_DISABLED_DIALOG_CAPTION"); } }
        public static string WALKNAV_NEXTMANEUVER_REROUTEDISTANCE { get { return GetString("WALKNAV_NEXTMANEUVER_REROUTEDISTANCE"); } }
        public static string ALLOW_FEEDBACK_NOTICE { get { return GetString("ALLOW_FEEDBACK_NOTICE"); } }
        public static string FAVORITES_EDIT_READY { get { return GetString("FAVORITES_EDIT_READY"); } }
        public static string TIME_DAY_SAT { get { return GetString("TIME_DAY_SAT"); } }
        public static string DISTANCE_UNIT_KM { get { return GetString("DISTANCE_UNIT_KM"); } }
        public static string BUTTON_OK_204PX { get { return GetString("BUTTON_OK_204PX"); } }
        public static string PLACE_PIVOT_WRONG_URL_FORMAT_CAPTION { get { return GetString("PLACE_PIVOT_WRONG_URL_FORMAT_CAPTION"); } }
        public static string WALKNAV_NEXTMANEUVER_OFFROUTE { get { return GetString("WALKNAV_NEXTMANEUVER_OFFROUTE"); } }
        public static string TIME_COLON_FORMAT { get { return GetString("TIME_COLON_FORMAT"); } }
        public static string MENU_ITEM_PIN_TO_START { get { return GetString("MENU_ITEM_PIN_TO_START"); } }
        public static string DIRECTIONS_MANEUVER_TURN_SHARPLY_LEFT { get { return GetString("DIRECTIONS_MANEUVER_TURN_SHARPLY_LEFT"); } }
        public static string DIRECTIONS_TRANSPORTATION_WALK { get { return GetString("DIRECTIONS_TRANSPORTATION_WALK"); } }
        public static string DIRECTIONS_PIVOT_ROUTE_ITEM_START_NAVIGATION { get { return GetString("DIRECTIONS_PIVOT_ROUTE_ITEM_START_NAVIGATION"); } }
        public static string ADDREVIEW_RATING_LABEL { get { return GetString("ADDREVIEW_RATING_LABEL"); } }
        public static string PLACE_PIVOT_WRONG_URL_FORMAT_MESSAGE { get { return GetString("PLACE_PIVOT_WRONG_URL_FORMAT_MESSAGE"); } }
        public static string DIRECTIONS_ERROR_NO_PEDESTRIAN_ROUTE_MESSAGE { get { return GetString("DIRECTIONS_ERROR_NO_PEDESTRIAN_ROUTE_MESSAGE"); } }
        public static string INFOBUBBLE_ACCURACY_WITHIN { get { return GetString("INFOBUBBLE_ACCURACY_WITHIN"); } }
        public static string PLACE_PIVOT_REVIEWS_TITLE { get { return GetString("PLACE_PIVOT_REVIEWS_TITLE"); } }
        public static string COMMUNICATION_NO_ROAMING_MESSAGE { get { return GetString("COMMUNICATION_NO_ROAMING_MESSAGE"); } }
        public static string SETTING_AUTOSYNC_FAV { get { return GetString("SETTING_AUTOSYNC_FAV"); } }
        public static string DIRECTIONS_MANEUVER_ORIENTATION_NORTH_EAST { get { return GetString("DIRECTIONS_MANEUVER_ORIENTATION_NORTH_EAST"); } }
        public static string NEARBY_DISTANCE_STRING_PLACE_WORLD { get { return GetString("NEARBY_DISTANCE_STRING_PLACE_WORLD"); } }
        public static string PLACE_PIVOT_ABOUT_OPENINGHOURS { get { return GetString("PLACE_PIVOT_ABOUT_OPENINGHOURS"); } }
        public static string DIRECTIONS_SEARCH_SELECT_AS_FROM { get { return GetString("DIRECTIONS_SEARCH_SELECT_AS_FROM"); } }
        public static string DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_8 { get { return GetString("DIRECTIONS_MANEUVER_TURN_ROUNDABOUT_EXIT_8"); } }
        public static string COMPASS_CALIB_DESC { get { return GetString("COMPASS_CALIB_DESC"); } }
        public static string TIME_UNIT_H { get { return GetString("TIME_UNIT_H"); } }
        public static string DIRECTIONS_SEARCH_SELECT_AS_TO { get { return GetString("DIRECTIONS_SEARCH_SELECT_AS_TO"); } }
        public static string TIME_DAY_THU { get { return GetString("TIME_DAY_THU"); } }
        public static string PLACE_PIVOT_REVIEWS_SHOWMORE { get { return GetString("PLACE_PIVOT_REVIEWS_SHOWMORE"); } }
        public static string FAVORITES_LASTSYNC_1SECOND { get { return GetString("FAVORITES_LASTSYNC_1SECOND"); } }
        public static string BUTTON_CLOSE_204PX { get { return GetString("BUTTON_CLOSE_204PX"); } }
        public static string FAVORITES_LASTSYNC_1HOUR { get { return GetString("FAVORITES_LASTSYNC_1HOUR"); } }
        public static string DIRECTIONS_MANEUVER_PT_GET_ON { get { return GetString("DIRECTIONS_MANEUVER_PT_GET_ON"); } }
        /// <summary>
        /// The wplegal_ keys are lower case, and the literal keeps that case because it is passed
        /// to the lookup exactly as written. Changing the case of the literal alone can make the
        /// lookup miss, and the key text then appears in place of the legal text.
        /// </summary>
        public static string wplegal_notice_text { get { return GetString("wplegal_notice_text"); } }
        public static string wplegal_notice_text_safety { get { return GetString("wplegal_notice_text_safety"); } }
        public static string wplegal_nokia_privacy_policy { get { return GetString("wplegal_nokia_privacy_policy"); } }
        public static string wplegal_privacy_supplement_information { get { return GetString("wplegal_privacy_supplement_information"); } }
        public static string wplegal_nokia_service_terms { get { return GetString("wplegal_nokia_service_terms"); } }
        public static string wplegal_welcome_headline { get { return GetString("wplegal_welcome_headline"); } }
        public static string wplegal_notice_text_safety_outdoors { get { return GetString("wplegal_notice_text_safety_outdoors"); } }
        public static string wplegal_improvement_program_notice { get { return GetString("wplegal_improvement_program_notice"); } }
        public static string wplegal_welcome_softkey_start { get { return GetString("wplegal_welcome_softkey_start"); } }
        public static string wplegal_terms_acceptance { get { return GetString("wplegal_terms_acceptance"); } }
        public static string wplegal_improvement_program_notice_controls_app { get { return GetString("wplegal_improvement_program_notice_controls_app"); } }
        public static string wplegal_improvement_program_notice_controls_device { get { return GetString("wplegal_improvement_program_notice_controls_device"); } }
        public static string wplegal_about_notices_suppliers { get { return GetString("wplegal_about_notices_suppliers"); } }
        public static string wplegal_about_notices_open_source { get { return GetString("wplegal_about_notices_open_source"); } }
        public static string wplegal_about_privacy { get { return GetString("wplegal_about_privacy"); } }
        public static string wplegal_about_notices { get { return GetString("wplegal_about_notices"); } }
        public static string wplegal_about_privacy_info { get { return GetString("wplegal_about_privacy_info"); } }
        public static string wplegal_about_terms_privacy { get { return GetString("wplegal_about_terms_privacy"); } }
        public static string wplegal_about_notices_copyright_nokia { get { return GetString("wplegal_about_notices_copyright_nokia"); } }
        public static string wplegal_about_terms { get { return GetString("wplegal_about_terms"); } }
        public static string wplegal_about_privacy_supplement { get { return GetString("wplegal_about_privacy_supplement"); } }
        public static string wplegal_about_useful_information { get { return GetString("wplegal_about_useful_information"); } }

        /// <summary>
        /// Returns the text for key in the current AppResources.Culture, and never returns null.
        /// Case by case: a null or empty key gives string.Empty, a key with no entry or an empty
        /// entry gives the key back, and otherwise the stored text comes back. For example,
        /// GetString("APP_NAME") returns the translated name when the entry exists and "APP_NAME"
        /// when it does not. The method is public, so callers can pass keys that have no property
        /// here.
        /// </summary>
        public static string GetString(string key)
        {
            // A null or empty key short-circuits before any lookup, so the delegate is never
            // called with it. The result is string.Empty rather than the key, because there is no
            // key text to show.
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }
            // The lookup runs on each call with no caching. The culture used is the one in effect
            // at this moment, so two calls for the same key can return different text if the
            // culture changes between them.
            string value = localizedString(key);
            // A null result and an empty entry are treated alike. Both fall back to the key, so a
            // deliberately blank resource entry still shows its key name. For example, an entry
            // for "FEEDBACK_TITLE" stored as an empty string makes this method return
            // "FEEDBACK_TITLE". This fallback keeps the result non-empty for any non-empty key.
            if (string.IsNullOrEmpty(value))
            {
                return key;
            }
            // Reaching this line means both the key and the looked-up value are non-empty, so the
            // stored text is returned unchanged.
            return value;
        }

        /// <summary>
        /// Describes the shape of the localizedString lookup: it takes a key and returns that key's
        /// text, or null or empty when the lookup finds nothing. The delegate is private, so only
        /// code inside this class can supply or swap the lookup.
        /// </summary>
        private delegate string GetStringSignature(string key);
    }
}
