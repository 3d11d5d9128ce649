using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace RSDataBaseNPCEdit
{
    /// <summary>
    /// Holds all state in static members, so every caller shares one NpcList and repeated loads add
    /// to it rather than replace it.
    /// </summary>
    class Service
    {
        //the list containing all the NPCs
        public static List<NPC> NpcList = new List<NPC>();

        /// <summary>
        /// Populate the NpcList from the given file
        /// </summary>
        /// <param name="FileName"></param>
        public static void LoadDatabase(string FileName)
        {
            string line = "";
            // The file is read whole and closed at once, so a line that fails to parse leaves it closed.
            StringReader sr = new StringReader(File.ReadAllText(FileName));
            line = sr.ReadLine();
            //read the file
            while (line != null)
            {
                //split the line between id and text
                var arr = line.Trim().Split(':');
                // Skips any line whose first field is "Id" once spaces are removed, so the header
                // written by SaveDatabase is skipped on reload.
                arr[0] = arr[0].Replace(" ", "");
                //check if the line is not the one with the ids
                if (arr[0] != "Id" && !string.IsNullOrWhiteSpace(line))
                {
                    //create the new npc
                    NPC n = new NPC();
                    //parse the id
                    // int.Parse throws on a non-numeric id, which stops the whole load.
                    n.id = int.Parse(arr[0]);
                    //split name and descript
                    var arr2 = arr[1].Split('-');
                    // A line with no '-' in the second field gives arr2 a single element and
                    // arr2[1] throws. SaveDatabase escapes '-' and ':' in the name and description,
                    // so only the separators are split on; the text is unescaped here.
                    arr2[0] = arr2[0].Trim();
                    arr2[1] = arr2[1].Trim();
                    //save the name and description
                    n.name = Uri.UnescapeDataString(arr2[0]);
                    n.description = Uri.UnescapeDataString(arr2[1]);
                    //parse tiles occupied
                    arr[2] = arr[2].Replace(" ", "");
                    // Lines with fewer than three ':'-separated fields throw here; combat and
                    // health stay 0 when absent.
                    n.tilesOccupied = int.Parse(arr[2]);
                    //check if there is more
                    if (arr.Count() >= 4 && arr[3] != "")
                    {
                        //push the combat
                        arr[3] = arr[3].Replace(" ", "");
                        // Combat is read only if there is a fourth non-empty field, e.g. "5 :
                        // Guard - Watches : 1 : 21" gives combat 21 and health 0.
                        n.combat = int.Parse(arr[3]);
                        //check if there is more
                        if (arr.Count() == 5 && arr[4] != "")
                        {
                            //push the health
                            arr[4] = arr[4].Replace(" ", "");
                            // Health is read only when there are exactly five fields; a sixth
                            // field means health is skipped.
                            n.health = int.Parse(arr[4]);
                        }
                    }
                    //add the npc
                    NpcList.Add(n);
                }
                //next line
                line = sr.ReadLine();
            }
            //close the reader
            sr.Close();
        }


        /// <summary>
        /// Save the database to the file
        /// </summary>
        /// <param name="FileName"></param>
        public static void SaveDatabase(string FileName)
        {
            //Create the stream writer
            StreamWriter sw = new StreamWriter(FileName, false);
            //write the head
            sw.WriteLine("Id : Name - Description : TilesOccupied : Combat : Health");
            //iterate through the NPCs
            foreach (var i in NpcList)
            {
                //write the npc
                sw.WriteLine(i.id + " : " + Escape(i.name) + " - " + Escape(i.description) + " : " + i.tilesOccupied + " : " + i.combat + " : " + i.health);
            }
            //close the streamwriter
            sw.Close();
        }

        /// <summary>
        /// Writes '%', '-' and ':' as %25, %2D and %3A, so that LoadDatabase splits only on the
        /// separators and unescapes the text back.
        /// </summary>
        private static string Escape(string text)
        {
            return text.Replace("%", "%25").Replace("-", "%2D").Replace(":", "%3A");
        }


        /// <summary>
        /// Linear search that returns the first NPC with the id, or null when there is none;
        /// only the selection handler, whose ids come from the loaded list, uses it unchecked.
        /// </summary>
        public static NPC FindNPC(int id)
        {
            foreach (var i in NpcList)
            {
                if (i.id == id)
                {
                    return i;
                }
            }
            return null;
        }
    }
}
