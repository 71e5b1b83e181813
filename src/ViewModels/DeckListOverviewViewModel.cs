using System.Collections.ObjectModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Runtime.Serialization;
using MTG_Toolbox_2._0.Models;

namespace MTG_Toolbox_2._0.ViewModels
{
    /// <summary>
    /// View model of the decklist, shared by the deck pages. It keeps every deck with its cards
    /// in the app's isolated storage.
    /// </summary>
    public class DeckListOverviewViewModel
    {
        #region Members
        private const string DecklistFile = "Decklist.xml";
        private static DeckListOverviewViewModel _instance;
        #endregion

        #region Properties
        /// <summary>
        /// The one view model of the app.
        /// </summary>
        public static DeckListOverviewViewModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DeckListOverviewViewModel();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The decks; null until GetDecklist is called.
        /// </summary>
        public ObservableCollection<Deck> Decklist { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Loads the saved decks, or an empty list when none are saved.
        /// </summary>
        public void GetDecklist()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(DecklistFile))
                {
                    Decklist = new ObservableCollection<Deck>();
                    return;
                }
                using (IsolatedStorageFileStream stream = store.OpenFile(DecklistFile, FileMode.Open))
                {
                    Decklist = (ObservableCollection<Deck>)new DataContractSerializer(typeof(ObservableCollection<Deck>)).ReadObject(stream);
                }
            }
        }

        /// <summary>
        /// Saves every deck with its cards.
        /// </summary>
        public void SaveDecklist()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (IsolatedStorageFileStream stream = store.OpenFile(DecklistFile, FileMode.Create))
            {
                new DataContractSerializer(typeof(ObservableCollection<Deck>)).WriteObject(stream, Decklist);
            }
        }

        public bool DeckExists(string name)
        {
            return Decklist.Any(d => d.Name == name);
        }

        /// <summary>
        /// Removes the deck and saves the decklist.
        /// </summary>
        public void DeleteDeck(Deck deck)
        {
            Decklist.Remove(deck);
            SaveDecklist();
        }

        /// <summary>
        /// Gives the deck a new name and saves the decklist.
        /// </summary>
        public void RenameDeck(Deck deck, string name)
        {
            deck.Name = name;
            SaveDecklist();
        }
        #endregion
    }
}
