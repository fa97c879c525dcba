/*
 * Holds one ballot as an ordered list of work numbers. It can be built from split text tokens or
 * from one to five integers, and it renders back as a tab-separated line.
 */
using System;
using System.Collections.Generic;

namespace EPHConsole
{
    public class Ballot
    {
        /// <summary>
        /// Program reads this list to share out points, and it removes eliminated works from it in
        /// place.
        /// </summary>
        public List<int> works;

        public string display()
        {
            string retVal = "";
            foreach (int i in works)
            {
                // Each number is followed by a tab, so the result ends with a trailing tab, and an
                // empty list gives an empty string.
                retVal += i + "\t";
            }

            return retVal;
        }

        public Ballot()
        {
            works = new List<int>();
        }

        public Ballot(String[] incWork)
        {
            works = new List<int>();
            foreach (String s in incWork)
            {
                // Repeated spaces in a line produce empty tokens, which are skipped. Any other
                // non-integer token makes Int32.Parse throw.
                if(s!="") works.Add(Int32.Parse(s));
            }
        }

        public Ballot(int a)
        {
            works = new List<int>();
            works.Add(a);
        }

        public Ballot(int a, int b)
        {
            works = new List<int>();
            works.Add(a);
            works.Add(b);
        }

        public Ballot(int a, int b, int c)
        {
            works = new List<int>();
            works.Add(a);
            works.Add(b);
            works.Add(c);
        }

        public Ballot(int a, int b, int c, int d)
        {
            works = new List<int>();
            works.Add(a);
            works.Add(b);
            works.Add(c);
            works.Add(d);
        }

        public Ballot(int a, int b, int c, int d, int e)
        {
            works = new List<int>();
            works.Add(a);
            works.Add(b);
            works.Add(c);
            works.Add(d);
            works.Add(e);
        }
    }
}
