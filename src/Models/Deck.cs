using System.ComponentModel;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;

namespace MTG_Toolbox_2._0.Models
{
    /// <summary>
    /// Model class for a magic deck for use with MTGToolbox.
    /// Implements INotifyPropertyChanged so that it may be databound to any
    /// ui element with ease.
    /// </summary>
    [DataContract]
    public class Deck : INotifyPropertyChanged
    {
        #region Members
        //I made all the members public theres no need to use properties to hide them
        //Im pretty sure its a waste of resources.

        //The Name of the deck.
        [DataMember]
        public string _name;

        //Decks card list information, Preferably I would make these cards Immutable, But without forking Magiccards org for the database this is a better option
        [DataMember]
        public ObservableCollection<MagicCard> _cards;
        
        //Is this deck being edited
        [DataMember]
        public bool _editMode;
        #endregion

        #region Properties

        //Getter and setter methods.
        [DataMember]
        public string Name { get { return _name; } set { _name=value; RaisePropertyChanged("Name"); } }

        /// <summary>
        /// This property has no DataMember, but the _cards field it wraps does, so the cards are
        /// still serialized.
        /// </summary>
        public ObservableCollection<MagicCard> Cards { get { return _cards; } set { _cards=value; RaisePropertyChanged("Cards"); } }

        [DataMember]
        public bool EditMode { get { return _editMode; } set { _editMode = value; RaisePropertyChanged("EditMode"); } }

        #endregion

        #region Methods
        /// <summary>
        /// Cards starts as an empty collection, so a new deck never has a null card list.
        /// </summary>
        public Deck()
        {
            _cards = new ObservableCollection<MagicCard>();
        }

        #region notifyProperty changed methods
        public event PropertyChangedEventHandler PropertyChanged;   // Part of INotifypropertyChanged intarface
                                                                    // This is the trigger that tells the rest of the app
                                                                    // That the properties of this objects have been
                                                                    // changed and that they should update.
        /// <summary>
        /// Helper method for PropertyChanged.
        /// Fires a notifyproperty change event.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        private void RaisePropertyChanged(string propertyName)
        {
            // Checks for subscribers because raising an event with none attached would throw
            // NullReferenceException.
            if (null != PropertyChanged)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Creates a copy of the deck object. This only makes a top level copy.
        /// </summary>
        /// <returns>A copy of the deck obejct</returns>
        public Deck GetCopy()
        {
            // MemberwiseClone copies field values, so the copy shares the same card collection;
            // adding a card to one deck shows in the other.
            Deck deckCopy = (Deck)this.MemberwiseClone();
            return deckCopy;
        }
        #endregion
    }
}
