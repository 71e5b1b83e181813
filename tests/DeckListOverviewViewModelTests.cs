/*
 * Tests the shared decklist view model against real isolated storage. Instance is a singleton, so
 * every test uses the same object. The constructor deletes the storage file and reloads, which
 * gives each test a fresh empty list and keeps one test's decks out of the next.
 */
using System.IO.IsolatedStorage;
using System.Linq;
using MTG_Toolbox_2._0.Models;
using MTG_Toolbox_2._0.ViewModels;
using Xunit;

namespace MTG_Toolbox_2._0.Tests
{
    /// <summary>
    /// The decklist as the deck pages use it, through the one view model and its storage file.
    /// The decks hold no cards: serializing a MagicCard needs WPF's PresentationCore at run time,
    /// which these machines lack.
    /// </summary>
    public class DeckListOverviewViewModelTests
    {
        private readonly DeckListOverviewViewModel vm = DeckListOverviewViewModel.Instance;

        public DeckListOverviewViewModelTests()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                store.DeleteFile("Decklist.xml");
            }
            vm.GetDecklist();
        }

        [Fact]
        public void SavedDeckComesBackFromStorage()
        {
            vm.Decklist.Add(new Deck { Name = "Goblins" });
            vm.SaveDecklist();

            vm.GetDecklist();

            Assert.Equal(new[] { "Goblins" }, vm.Decklist.Select(d => d.Name));
        }

        [Fact]
        public void RenamedAndDeletedDecksStaySoAfterReloading()
        {
            Deck goblins = new Deck { Name = "Goblins" };
            Deck elves = new Deck { Name = "Elves" };
            vm.Decklist.Add(goblins);
            vm.Decklist.Add(elves);
            vm.SaveDecklist();

            // RenameDeck saves by itself, so the reload shows the new name with no extra
            // SaveDecklist call.
            vm.RenameDeck(goblins, "Red Goblins");
            vm.GetDecklist();
            Assert.Equal(new[] { "Red Goblins", "Elves" }, vm.Decklist.Select(d => d.Name));

            // After the reload, index 1 is the Elves deck read back from storage. DeleteDeck also
            // saves, so the next reload holds one deck.
            vm.DeleteDeck(vm.Decklist[1]);
            vm.GetDecklist();
            Assert.Equal(new[] { "Red Goblins" }, vm.Decklist.Select(d => d.Name));
        }

        [Fact]
        public void DeckExistsOnlyForItsExactName()
        {
            Assert.Empty(vm.Decklist);
            vm.Decklist.Add(new Deck { Name = "Goblins" });

            Assert.True(vm.DeckExists("Goblins"));
            // Names compare with ==, so case matters.
            Assert.False(vm.DeckExists("goblins"));
            Assert.False(vm.DeckExists("Elves"));
        }
    }
}
