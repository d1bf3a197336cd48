/*
 * Pairs a view identifier with a local element ID and converts it to and from a "view;id" text
 * form.
 */
using System;

namespace ALIpcClient_2026.DB
{
    public struct ElementID
    {
        public ViewId ViewID;
        public int ID;

        public ElementID(ViewId view, int Id)
        {
            this.ViewID = view;
            this.ID = Id;
        }

        public override string ToString()
        {
            return ViewID.Value.ToString() + ";" + ID.ToString();
        }

        /// <summary>
        /// Parses in place. The first ';' segment goes to ViewID.FromString and every later segment
        /// overwrites ID, so "a;5;9" leaves ID at 9. Input without ';' leaves ID unchanged.
        /// </summary>
        public void FromString(string s)
        {
            int i = 0;
            foreach (string t in s.Split(';'))
            {
                if (i > 0)
                {
                    ID = int.Parse(t);
                }
                else
                {
                    ViewID.FromString(t);
                }
                i++;
            }

        }
    }
}
