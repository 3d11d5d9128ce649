/*
 * Holds one NPC's fields, filled by LoadDatabase and written back by SaveDatabase.
 */
namespace RSDataBaseNPCEdit
{
    class NPC
    {
        public int id;
        public string name;
        public string description;
        public int tilesOccupied;
        /// <summary>
        /// Stays 0 when a loaded line has no combat field; health likewise.
        /// </summary>
        public int combat;
        public int health;

        public NPC()
        {

        }
    }
}
