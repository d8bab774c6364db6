/*
 * Holds a social user profile as a set of properties, each backed by a private field. Every setter
 * does nothing when the new value equals the current one. Otherwise it calls
 * NotifyPropertyChanging with the property name, stores the value, then calls
 * NotifyPropertyChanged, so observers see the old and new states in that order. Both notification
 * methods are inherited from MelsanorObject, and this class adds no logic beyond these guarded
 * assignments.
 */
using System.Collections.Generic;

namespace EvvoLor.DataModel
{
    /// <summary>
    /// The attribute pair ties this class to the type name "socialUser" and passes false to
    /// MelsanorSoftDelete; what they do is defined outside this class.
    /// </summary>
    [MelsanorType("socialUser")]
    [MelsanorSoftDelete(false)]
    public class SocialUser : MelsanorObject
    {
        private bool _deleted;
        /// <summary>
        /// Overrides the inherited deleted member so that changing the flag raises the same
        /// changing and changed notifications as every other property here.
        /// </summary>
        public override bool deleted
        {
            get { return _deleted; }
            set
            {
                // Because of this guard, assigning true twice in a row notifies only on the first
                // assignment.
                if (_deleted != value)
                {
                    NotifyPropertyChanging("deleted");
                    _deleted = value;
                    NotifyPropertyChanged("deleted");
                }
            }
        }

        private string _nameGiven;
        public string nameGiven
        {
            get { return _nameGiven; }
            set
            {
                // String != compares by value, so assigning an equal string from a different
                // instance raises nothing; null replacing null is also treated as unchanged.
                if (_nameGiven != value)
                {
                    // Changing is raised before the field is written so listeners can still read
                    // the old value; Changed follows once the new value is stored.
                    NotifyPropertyChanging("nameGiven");
                    _nameGiven = value;
                    NotifyPropertyChanged("nameGiven");
                }
            }
        }

        private string _nameFamily;
        public string nameFamily
        {
            get { return _nameFamily; }
            set
            {
                if (_nameFamily != value)
                {
                    NotifyPropertyChanging("nameFamily");
                    _nameFamily = value;
                    NotifyPropertyChanged("nameFamily");
                }
            }
        }

        private string _language;
        public string language
        {
            get { return _language; }
            set
            {
                if (_language != value)
                {
                    NotifyPropertyChanging("language");
                    _language = value;
                    NotifyPropertyChanged("language");
                }
            }
        }

        private string _countryCode;
        public string countryCode
        {
            get { return _countryCode; }
            set
            {
                if (_countryCode != value)
                {
                    NotifyPropertyChanging("countryCode");
                    _countryCode = value;
                    NotifyPropertyChanged("countryCode");
                }
            }
        }

        private string _username;
        public string username
        {
            get { return _username; }
            set
            {
                if (_username != value)
                {
                    NotifyPropertyChanging("username");
                    _username = value;
                    NotifyPropertyChanged("username");
                }
            }
        }

        private string _displayName;
        public string displayName
        {
            get { return _displayName; }
            set
            {
                if (_displayName != value)
                {
                    NotifyPropertyChanging("displayName");
                    _displayName = value;
                    NotifyPropertyChanged("displayName");
                }
            }
        }

        private ProfileImage _profileImage;
        public ProfileImage profileImage
        {
            get { return _profileImage; }
            set
            {
                // ProfileImage and the other object-typed properties use their type's != operator;
                // unless that type overloads it, this is a reference comparison, so editing the
                // current image object in place raises no notification.
                if (_profileImage != value)
                {
                    NotifyPropertyChanging("profileImage");
                    _profileImage = value;
                    NotifyPropertyChanged("profileImage");
                }
            }
        }

        private BackgroundImage _backgroundImage;
        public BackgroundImage backgroundImage
        {
            get { return _backgroundImage; }
            set
            {
                if (_backgroundImage != value)
                {
                    NotifyPropertyChanging("backgroundImage");
                    _backgroundImage = value;
                    NotifyPropertyChanged("backgroundImage");
                }
            }
        }

        private string _bio;
        public string bio
        {
            get { return _bio; }
            set
            {
                if (_bio != value)
                {
                    NotifyPropertyChanging("bio");
                    _bio = value;
                    NotifyPropertyChanged("bio");
                }
            }
        }

        private string _journeysHash;
        /// <summary>
        /// journeysHash is stored exactly as given; nothing in this class computes it or checks it
        /// against journeysComponent.
        /// </summary>
        public string journeysHash
        {
            get { return _journeysHash; }
            set
            {
                if (_journeysHash != value)
                {
                    NotifyPropertyChanging("journeysHash");
                    _journeysHash = value;
                    NotifyPropertyChanged("journeysHash");
                }
            }
        }

        private Access _access;
        public Access access
        {
            get { return _access; }
            set
            {
                if (_access != value)
                {
                    NotifyPropertyChanging("access");
                    _access = value;
                    NotifyPropertyChanged("access");
                }
            }
        }

        private CirclesComponent _circlesComponent;
        public CirclesComponent circlesComponent
        {
            get { return _circlesComponent; }
            set
            {
                if (_circlesComponent != value)
                {
                    NotifyPropertyChanging("circlesComponent");
                    _circlesComponent = value;
                    NotifyPropertyChanged("circlesComponent");
                }
            }
        }

        private JourneysComponent _journeysComponent;
        public JourneysComponent journeysComponent
        {
            get { return _journeysComponent; }
            set
            {
                if (_journeysComponent != value)
                {
                    NotifyPropertyChanging("journeysComponent");
                    _journeysComponent = value;
                    NotifyPropertyChanged("journeysComponent");
                }
            }
        }

        private List<string> _profileHistory;
        /// <summary>
        /// List&lt;string&gt; does not overload !=, so only assigning a different list instance
        /// notifies; Add or Remove on the current list changes the history without any
        /// PropertyChanging or PropertyChanged event.
        /// </summary>
        public List<string> profileHistory
        {
            get { return _profileHistory; }
            set
            {
                if (_profileHistory != value)
                {
                    NotifyPropertyChanging("profileHistory");
                    _profileHistory = value;
                    NotifyPropertyChanged("profileHistory");
                }
            }
        }

        private List<string> _backgroundHistory;
        /// <summary>
        /// Like profileHistory, this list starts as null and is never created in this class, so a
        /// caller must assign a list before adding entries.
        /// </summary>
        public List<string> backgroundHistory
        {
            get { return _backgroundHistory; }
            set
            {
                if (_backgroundHistory != value)
                {
                    NotifyPropertyChanging("backgroundHistory");
                    _backgroundHistory = value;
                    NotifyPropertyChanged("backgroundHistory");
                }
            }
        }

        private ContentModerationStatus _contentModerationStatus;
        /// <summary>
        /// Uses the same guarded notification pattern; whether an assignment counts as a change
        /// depends on how != behaves for ContentModerationStatus.
        /// </summary>
        public ContentModerationStatus contentModerationStatus
        {
            get { return _contentModerationStatus; }
            set
            {
                if (_contentModerationStatus != value)
                {
                    NotifyPropertyChanging("contentModerationStatus");
                    _contentModerationStatus = value;
                    NotifyPropertyChanged("contentModerationStatus");
                }
            }
        }
    }
}
