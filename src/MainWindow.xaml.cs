using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

namespace RSDataBaseNPCEdit
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private string fileName;
        /// <summary>
        /// Never used in the shown code; every handler runs on the UI thread.
        /// </summary>
        private object Lock = new object();
        public MainWindow()
        {
            InitializeComponent();
            Setup();
        }

        /// <summary>
        /// Setup the client
        /// </summary>
        void Setup()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Choose the database file";
            ofd.Multiselect = false;

            // A cancelled dialog loads nothing and leaves the list empty.
            if (ofd.ShowDialog() != true)
            {
                return;
            }

            fileName = ofd.FileName;

            //Load the file
            Service.LoadDatabase(fileName);

            //Popolate lit of NPCs
            foreach (NPC n in Service.NpcList)
            {
                ListViewItem item = new ListViewItem();
                item.Content = n.id + " - " + n.name;
                // The id is stored as text; the selection handler parses it back to look up the
                // NPC.
                item.Tag = n.id.ToString();
                NpcList.Items.Add(item);
            }
        }


        /// <summary>
        /// Rewrites the whole file from NpcList, not just this entry. An empty or non-numeric field
        /// is reported, as is an unknown id, and nothing is changed or written.
        /// </summary>
        private void SaveDB_Click(object sender, RoutedEventArgs e)
        {
            //find the NPC
            var npc = FindEditedNPC(out int health, out int combat);
            if (npc == null)
            {
                return;
            }
            //save the changed parameters
            npc.health = health;
            npc.combat = combat;
            npc.description = Description.Text;
            npc.name = Name.Text;
            //save the database
            Service.SaveDatabase(fileName);
        }

        /// <summary>
        /// Applies the edits to every NPC that bears the selected NPC's name, then rewrites the
        /// whole file.
        /// </summary>
        private void SaveForAll_Click(object sender, RoutedEventArgs e)
        {
            //find the NPC
            var npc = FindEditedNPC(out int health, out int combat);
            if (npc == null)
            {
                return;
            }
            string npcName = npc.name;
            //find the NPC with the same name
            foreach(var v in Service.NpcList)
            {
                //apply the changes
                if (npcName == v.name)
                {
                    v.health = health;
                    v.combat = combat;
                    v.description = Description.Text;
                    v.name = Name.Text;
                }
            }
            //save the database
            Service.SaveDatabase(fileName);
        }

        /// <summary>
        /// Gives the NPC whose id is in the Id box, with the combat and health boxes parsed, or
        /// reports the field at fault and gives null.
        /// </summary>
        private NPC FindEditedNPC(out int health, out int combat)
        {
            health = combat = 0;
            var npc = int.TryParse(Id.Text, out int id) ? Service.FindNPC(id) : null;
            if (npc == null)
            {
                MessageBox.Show("There is no NPC with the id " + Id.Text + ".");
                return null;
            }
            if (!int.TryParse(Health.Text, out health) || !int.TryParse(Combat.Text, out combat))
            {
                MessageBox.Show("Combat and health must be whole numbers.");
                return null;
            }
            return npc;
        }

        /// <summary>
        /// Reloads the fields from the in-memory NPC; an unknown id leaves them as they are.
        /// </summary>
        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            //Get the NPC information
            var npc = int.TryParse(Id.Text, out int id) ? Service.FindNPC(id) : null;
            if (npc == null)
            {
                return;
            }
            Name.Text = npc.name;
            Description.Text = npc.description;
            Id.Text = npc.id.ToString();
            Combat.Text = npc.combat.ToString();
            Health.Text = npc.health.ToString();
        }

        /// <summary>
        /// Searches forward from the item after the selection and then wraps to the start. The
        /// search is case-sensitive and matches either id or name text.
        /// </summary>
        private void Search_Click(object sender, RoutedEventArgs e)
        {
            //iterate through the NPCs
            for (int i = NpcList.SelectedIndex + 1; i < NpcList.Items.Count; i++)
            {
                //convert to list item
                ListViewItem itm = NpcList.Items[i] as ListViewItem;
                //check if this is the one
                if (itm.Content.ToString().Contains(Search.Text))
                {
                    //found it
                    NpcList.SelectedIndex = i;
                    NpcList.ScrollIntoView(itm);
                    return;
                }
            }

            //opher way
            for (int i = 0; i < NpcList.SelectedIndex; i++)
            {
                //convert to list item
                ListViewItem itm = NpcList.Items[i] as ListViewItem;
                //check if this is the one
                if (itm.Content.ToString().Contains(Search.Text))
                {
                    //found it
                    NpcList.SelectedIndex = i;
                    NpcList.ScrollIntoView(itm);
                    return;
                }
            }
        }

        /// <summary>
        /// Shows the selected NPC's fields; a cleared selection leaves them as they are.
        /// </summary>
        private void NpcList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (NpcList.SelectedItem == null)
            {
                return;
            }
            //parse the tag
            var id = int.Parse((NpcList.SelectedItem as ListViewItem).Tag.ToString());
            var npc = Service.FindNPC(id);
            Name.Text = npc.name;
            Description.Text = npc.description;
            Id.Text = npc.id.ToString();
            Combat.Text = npc.combat.ToString();
            Health.Text = npc.health.ToString();
        }

        /// <summary>
        /// Enter in the search box repeats the search, so pressing it again finds the next match.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            //check for key and if the search is the active
            if(Search.IsFocused && e.Key == Key.Return)
            {
                //start search
                Search_Click(sender, e);
            }
        }
    }
}
