/*
 * Reads ballots from a text file and runs elimination rounds on them, then prints the final tally.
 * Each round, CountBallots rebuilds the shared results dictionary from the current ballots. Main
 * then picks the weakest works, and RemoveWork strips them out of every ballot, so the next count
 * splits each ballot's point among its surviving works. Rounds stop once an elimination leaves
 * exactly five works or would leave fewer than five. SFResult holds each work's fractional points
 * and the number of ballot entries naming it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace EPHConsole
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length!=1)
            {
                Console.WriteLine("Usage: EPHConsole <ballot file>");
                Console.WriteLine("Ballot file should be plain text, one ballot per line.");
                Console.WriteLine("Ballots should consist of integers (representing works) seperated by spaces:");
                Console.WriteLine("1 2 3 4 5");
                Console.WriteLine("Press enter to exit.");
                Console.ReadLine();
                return;
            }

            StreamReader ballotFile;
            try
            {
                ballotFile = new StreamReader(args[0]);
            }
            catch (Exception)
            {
                Console.WriteLine("Couldn't open ballot file.");
                Console.WriteLine("Press enter to exit.");
                Console.ReadLine();
                return;
            }

            string theLine;
            string[] theLineInts;
            List<Ballot> theBallots = new List<Ballot>();
            while ((theLine=ballotFile.ReadLine())!=null)
            {
                theLineInts = theLine.Split(' ');
                try
                {
                    // One malformed line ends the whole run instead of skipping that ballot.
                    theBallots.Add(new Ballot(theLineInts));
                }
                catch (Exception)
                {
                    Console.WriteLine("Bad data in ballot file.");
                    Console.WriteLine("Press enter to exit.");
                    Console.ReadLine();
                    return;
                }
            }

            Dictionary<int, SFResult> results = new Dictionary<int, SFResult>();

            foreach (Ballot b in theBallots)
            {
                Console.WriteLine(b.display());
            }
            Console.WriteLine();
            // Pauses after echoing the ballots so they can be checked before counting starts.
            Console.ReadLine();

            bool done = false;
            int round = 0;
            float threshold;
            List<KeyValuePair<int, SFResult>> resultsSorted;
            List<KeyValuePair<int, SFResult>> eliminations=new List<KeyValuePair<int, SFResult>>();
            while (!done)
            {
                round++;
                Console.WriteLine();
                Console.WriteLine("Round " + round);

                // Results are cleared and rebuilt from the ballots here, so this count reflects
                // the previous round's removals.
                CountBallots(theBallots, results);
                resultsSorted = results.ToList();
                // The sort is ascending by points, so index 0 is the weakest work.
                resultsSorted.Sort((x, y) => x.Value.points.CompareTo(y.Value.points));

                foreach(KeyValuePair<int,SFResult> line in resultsSorted)
                {
                    Console.WriteLine(line.Key + " " + line.Value.points + "/" + line.Value.votes);
                }
                    
                //get the threshold
                threshold=resultsSorted[0].Value.points;
                // Since the list is ascending, the threshold becomes the second-lowest total. With
                // points 0.5, 1.25 and 2.0 it is 1.25, so the two weakest works become candidates.
                // At least two counted works are needed for this indexing.
                if(resultsSorted[1].Value.points>threshold)
                {
                    threshold=resultsSorted[1].Value.points;
                }
                Console.WriteLine("Threshhold: " + threshold);

                //get a list of works at or below the threshhold
                eliminations.Clear();
                foreach(KeyValuePair<int,SFResult> line in resultsSorted)
                {
                    if (line.Value.points <= threshold) eliminations.Add(line);
                }

                //filter to keep just those with the fewest votes.
                eliminations.Sort((x, y) => x.Value.votes.CompareTo(y.Value.votes));
                int min = eliminations[0].Value.votes;
                // The loop walks backwards so RemoveAt does not shift entries still to be checked.
                // Index 0 holds the minimum vote count and is never removed.
                for (int i = eliminations.Count - 1; i > 0; i--)
                {
                    if (eliminations[i].Value.votes > min) eliminations.RemoveAt(i);
                }

                //if there's more than one, determine whether we're eliminating them all or just one.
                bool eliminated_all = true;
                if (eliminations.Count > 1)
                {
                    // Only the first two candidates are compared. If the first has strictly fewer
                    // points, it alone is eliminated; otherwise the whole lowest-vote group goes.
                    // For example, candidates with 3 votes each and points 1.0 then 1.5 eliminate
                    // only the first.
                    if (eliminations[0].Value.points < eliminations[1].Value.points) eliminated_all = false;
                }

                //How many works will we eliminate this round?
                int elim_size = 1;
                if (eliminated_all)
                    elim_size = eliminations.Count;
                
                //is the elimination too small?

                int number_left = resultsSorted.Count - elim_size;
                // An elimination that would leave fewer than five works is skipped and counting
                // stops. For instance, with seven works and a group of three, four would remain,
                // so all seven stay. Leaving exactly five carries out the elimination and then
                // ends.
                if(number_left>=5)
                {
                    if (number_left == 5) done = true;
                    if (eliminated_all)
                    {
                        for (int i = 0; i < eliminations.Count; i++)
                        {
                            RemoveWork(theBallots, eliminations[i].Key);
                            Console.WriteLine("Eliminating " + eliminations[i].Key + ".");
                        }
                    }
                    else
                    {
                        RemoveWork(theBallots, eliminations[0].Key);
                        Console.WriteLine("Eliminating " + eliminations[0].Key + ".");
                    }
                }
                else
                {
                    done = true;
                }
            }

            Console.WriteLine();
            Console.WriteLine("Final Results:");
            // Recounting makes the final totals include the last round's eliminations.
            CountBallots(theBallots, results);
            resultsSorted = results.ToList();
            resultsSorted.Sort((x, y) => x.Value.points.CompareTo(y.Value.points));

            foreach (KeyValuePair<int, SFResult> line in resultsSorted)
            {
                Console.WriteLine(line.Key + " " + line.Value.points + "/" + line.Value.votes);
            }
            Console.ReadLine();
        }

        public static void CountBallots(List<Ballot> theBallots, Dictionary<int,SFResult> results)
        {
            results.Clear();

            float points;
            foreach (Ballot b in theBallots)
            {
                if (b.works.Count() > 0)
                {
                    // Each ballot carries one point split evenly over its works, so the ballot 1 2
                    // 3 4 gives each work 0.25 points and one vote. Empty ballots are skipped,
                    // which also avoids dividing by zero.
                    points = 1f / b.works.Count();
                    foreach (int i in b.works)
                    {
                        if (results.ContainsKey(i))
                        {
                            results[i].points += points;
                            results[i].votes++;
                        }
                        else
                        {
                            // The first sighting of a work creates its entry, and later ballots
                            // add to it.
                            results.Add(i, new SFResult(points, 1));
                        }
                    }
                }
            }
        }

        public static void RemoveWork(List<Ballot> theBallots, int theWork)
        {
            foreach (Ballot b in theBallots)
            {
                // Dropping a work raises the share that each remaining work on that ballot
                // receives at the next count.
                b.works.Remove(theWork);
            }
        }

    }

    /// <summary>
    /// This is a per-work tally: points sums the fractional shares, and votes counts the ballot
    /// entries that name the work.
    /// </summary>
    public class SFResult
    {
        public float points;
        public int votes;

        public SFResult()
        {
            points = 0.0f;
            votes = 0;
        }

        public SFResult(float p, int v)
        {
            points = p;
            votes = v;
        }
    }
}
