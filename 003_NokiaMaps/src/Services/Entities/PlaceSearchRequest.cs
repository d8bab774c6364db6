/*
 * Bundles a place to search for, its search options and an action kind into one mutable request
 * object; both constructors end in the second, which stores each value through its property
 * setter.
 */
namespace Nokia.Maps.Services.Entities {
    
    public class PlaceSearchRequest {
        private Nokia.Maps.Services.Entities.Place.PlaceDetails _searchItem;
        private Nokia.Maps.Services.Entities.SearchOptions _options;
        private Nokia.Maps.UIComponents.ActionKind _actionType;
        
        /// <summary>
        /// Callers who leave out options get a newly built SearchOptions, so Options is not null on
        /// this path; the action kind still defaults to None.
        /// </summary>
        public PlaceSearchRequest(Nokia.Maps.Services.Entities.Place.PlaceDetails searchItem, Nokia.Maps.UIComponents.ActionKind actionType = Nokia.Maps.UIComponents.ActionKind.None) : 
                this(searchItem, new Nokia.Maps.Services.Entities.SearchOptions(), actionType) {
        }
        
        /// <summary>
        /// Arguments are stored as given with no null check, so a null options passed here stays
        /// null.
        /// </summary>
        public PlaceSearchRequest(Nokia.Maps.Services.Entities.Place.PlaceDetails searchItem, Nokia.Maps.Services.Entities.SearchOptions options, Nokia.Maps.UIComponents.ActionKind actionType = Nokia.Maps.UIComponents.ActionKind.None) {
            this.SearchItem = searchItem;
            this.Options = options;
            this.ActionType = actionType;
        }
        
        /// <summary>
        /// Like Options and ActionType, this can be replaced after construction without any check.
        /// </summary>
        public Nokia.Maps.Services.Entities.Place.PlaceDetails SearchItem {
            get {
                return this._searchItem;
            }
            set {
                this._searchItem = value;
            }
        }
        
        public Nokia.Maps.Services.Entities.SearchOptions Options {
            get {
                return this._options;
            }
            set {
                this._options = value;
            }
        }
        
        public Nokia.Maps.UIComponents.ActionKind ActionType {
            get {
                return this._actionType;
            }
            set {
                this._actionType = value;
            }
        }
    }
}
