/*
 * Checks Service's line-based NPC database: loading a text file into the shared static NpcList,
 * saving that list back, and finding NPCs by id. Each test first clears NpcList because loads
 * append to it. Input files are built with WriteDatabase, and NPCs are compared field by field as
 * tuples. The save test then loads its own output again to show that escaped text comes back
 * unchanged.
 */
using System.IO;
using Xunit;

namespace RSDataBaseNPCEdit
{
    /// <summary>
    /// Service keeps its NPCs in a static list that a load appends to, so each test clears it and
    /// all of them stay in this one class, which xunit never runs side by side.
    /// </summary>
    public class ServiceTests
    {
        private const string Header = "Id : Name - Description : TilesOccupied : Combat : Health";

        private static string WriteDatabase(params string[] lines)
        {
            // Each call gets a new temp subdirectory, so tests never share a file; with no lines
            // the file is created empty, which the save test needs.
            string fileName = Path.Combine(Directory.CreateTempSubdirectory().FullName, "npc.txt");
            File.WriteAllLines(fileName, lines);
            return fileName;
        }

        /// <summary>
        /// A tuple lets one Assert.Equal compare all six fields and report every mismatch at once.
        /// </summary>
        private static (int, string, string, int, int, int) Fields(NPC n) =>
            (n.id, n.name, n.description, n.tilesOccupied, n.combat, n.health);

        [Fact]
        public void LoadDatabaseSkipsTheHeaderAndReadsThreeFourAndFiveFields()
        {
            Service.NpcList.Clear();
            Service.LoadDatabase(WriteDatabase(Header,
                "1 : Man - One of many citizens : 1",
                "5 : Guard - Watches : 1 : 21",
                "7 : Dwarf - A short angry guy : 2 : 10 : 16"));

            Assert.Equal(3, Service.NpcList.Count);
            // Fields missing from a short line load as 0: "1 : Man - One of many citizens : 1" has
            // no combat or health, so both stay 0.
            Assert.Equal((1, "Man", "One of many citizens", 1, 0, 0), Fields(Service.NpcList[0]));
            Assert.Equal((5, "Guard", "Watches", 1, 21, 0), Fields(Service.NpcList[1]));
            Assert.Equal((7, "Dwarf", "A short angry guy", 2, 10, 16), Fields(Service.NpcList[2]));
        }

        [Fact]
        public void SaveDatabaseWritesEveryNpcAndLoadsBackTheSameValues()
        {
            Service.NpcList.Clear();
            Service.NpcList.Add(new NPC { id = 3, name = "Goblin", description = "An ugly green creature", tilesOccupied = 1, combat = 5, health = 5 });
            Service.NpcList.Add(new NPC { id = 4, name = "Goblin", description = "A tall one", tilesOccupied = 2, combat = 13, health = 16 });
            Service.NpcList.Add(new NPC { id = 6, name = "Half-orc", description = "Odds 1:2 - 50%", tilesOccupied = 1, combat = 3, health = 4 });
            string fileName = WriteDatabase();

            Service.SaveDatabase(fileName);

            // Saving writes the header first, then escapes '-', ':' and '%' inside name and
            // description as %2D, %3A and %25, so "Odds 1:2 - 50%" cannot be split at its own
            // separators.
            Assert.Equal(new[] { Header, "3 : Goblin - An ugly green creature : 1 : 5 : 5", "4 : Goblin - A tall one : 2 : 13 : 16",
                "6 : Half%2Dorc - Odds 1%3A2 %2D 50%25 : 1 : 3 : 4" },
                File.ReadAllLines(fileName));
            Service.NpcList.Clear();
            Service.LoadDatabase(fileName);
            Assert.Equal(3, Service.NpcList.Count);
            Assert.Equal((4, "Goblin", "A tall one", 2, 13, 16), Fields(Service.NpcList[1]));
            Assert.Equal((6, "Half-orc", "Odds 1:2 - 50%", 1, 3, 4), Fields(Service.NpcList[2]));
        }

        [Fact]
        public void FindNpcGivesTheNpcOfAnIdAndNullForAMissingOne()
        {
            Service.NpcList.Clear();
            // This file has no header line; the asserts only look up id 2 and an absent id 9.
            Service.LoadDatabase(WriteDatabase("1 : Man - One of many citizens : 1", "2 : Woman - One of many citizens : 1"));

            Assert.Equal("Woman", Service.FindNPC(2).name);
            Assert.Null(Service.FindNPC(9));
        }
    }
}
