/*
 * Holds one card's data, with DataContract attributes marking which members go into serialized
 * data. Only the count raises PropertyChanged. A bound view therefore refreshes automatically only
 * when a card's count changes, for example when the deck views add to it or step it up and down.
 * The constructor fills in the name, type and cost and creates both lists. The deck page fills in
 * the other details and the owning deck afterwards.
 */
using System;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace MTG_Toolbox_2._0
{
    /// <summary>
    /// Object that stores all info of the cards. This version includes a count
    /// property and implements INotifyPropertyChanged for two-way databinding
    /// </summary>
    [DataContract]
    public class MagicCard : INotifyPropertyChanged
    {
        /// <summary>
        /// Only the Count setter raises this event, through RaisePropertyChanged, so changes to any
        /// other property are not seen by bound controls.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #region parameters
        [DataMember]
        public  int _count; //required parameter for two-way databinding
        private string _name;
        private string _cost;
        private string _type;
        private string _rarity;
        private string _edition;
        private string _imageUrl;
        private string _detailUrl;
        private ImageSource _imageSource;
        private string _oracleList;
        private ObservableCollection<string> _rulesList;
        private ObservableCollection<string> _legalList;
        /// <summary>
        /// deck the card currently belongs to
        /// </summary>
        private Models.Deck _parentDeck;
        #endregion

        #region Properties
        [DataMember]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        [DataMember]
        public string Cost
        {
            get { return _cost; }
            set { _cost = value; }
        }

        [DataMember]
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }
        [DataMember]
        public string Rarity
        {
            get { return _rarity; }
            set { _rarity = value; }
        }
        [DataMember]
        public string Edition
        {
            get { return _edition; }
            set { _edition = value; }
        }
        /// <summary>
        /// The setter raises the event on every assignment, even when the value is unchanged. For
        /// example, the decrease button takes a count of 1 to 0. The change is announced first, and
        /// the deck page then removes the card.
        /// </summary>
        [DataMember]
        public int Count
        {
            get
            {
                return _count;
            }
            set
            {
                _count = value;
                RaisePropertyChanged("Count");
            }
        }
        [DataMember]
        public string ImageURL
        {
            get { return _imageUrl; }
            set { _imageUrl = value; }
        }
        [DataMember]
        public string DetailURL
        {
            get { return _detailUrl; }
            set { _detailUrl = value; }
        }

        /// <summary>
        /// This has no DataMember attribute, so the image is not serialized with the card and stays
        /// null after loading until it is assigned again.
        /// </summary>
        public ImageSource ImageSource
        {
            get { return _imageSource; }
            set { _imageSource = value; }
        }
        [DataMember]
        public string OracleList
        {
            get { return _oracleList; }
            set { _oracleList = value; }
        }
        [DataMember]
        public ObservableCollection<string> RulesList
        {
            get { return _rulesList; }
            set { _rulesList = value; }
        }
        [DataMember]
        public ObservableCollection<string> LegalList
        {
            get { return _legalList; }
            set { _legalList = value; }
        }

        /// <summary>
        /// This is not serialized either. The detailed deck page sets it for each card in the
        /// opened deck, so each card can reach its deck.
        /// </summary>
        public Models.Deck parentDeck
        {
            get { return _parentDeck; }
            set { _parentDeck = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Minimal constructor required by the cardsearch
        /// </summary>
        /// <param name="Name">Card name</param>
        /// <param name="Type">Card type</param>
        /// <param name="Cost">Card cost</param>
        public MagicCard(string Name, string Type, string Cost)
        {
            this.Name = Name;
            this.Type = Type;
            this.Cost = Cost;
            // Both lists start empty rather than null. Rarity, Edition, the URLs and OracleList
            // stay null until assigned, which is why the deck page escapes the rarity as "" when
            // it is missing.
            this.RulesList = new ObservableCollection<string>();
            this.LegalList = new ObservableCollection<string>();
            this._parentDeck = null;
        }
        #endregion

        /// <summary>
        /// helper function that raises an event when a property changed
        /// </summary>
        /// <param name="propertyName"> name of the changed property </param>
        private void RaisePropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, so nothing is raised.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
