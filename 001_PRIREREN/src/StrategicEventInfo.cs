/*
 * Holds a table of strategic events loaded from tab-separated text and draws one at random in
 * proportion to its weight. LoadCSV appends each parsed event paired with the running weight
 * total, so the stored values are cumulative upper bounds in load order. GetRandomEvent draws a
 * number bounded by that total and scans for the first bound above it. Type names are kept in a
 * list so each event stores only an index into it. The shared Instance must be loaded before
 * drawing, and every LoadCSV call adds to the same list and total.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN
{
    public class StrategicEventInfo
    {
        public class ParseException : Exception
        {
            /// <summary>
            /// Kept only so that ToString can report where parsing stopped.
            /// </summary>
            private int _lineNumber;

            public ParseException(int lineNumber)
            {
                _lineNumber = lineNumber;
            }

            public override string ToString()
            {
                // The text starts with "line N " and is followed by the base exception text.
                return "line " + _lineNumber + " " + base.ToString();
            }
        }

        public class DuplicateIdException : ParseException
        {
            /// <summary>
            /// The id argument is not stored, so this exception reports only the line number.
            /// </summary>
            public DuplicateIdException(int lineNumber, int id)
                : base(lineNumber)
            {
            }
        }
        #region Singleton
        /// <summary>
        /// Created eagerly when the class is first used; every caller shares this one table.
        /// </summary>
        private static StrategicEventInfo _instance = new StrategicEventInfo();

        public static StrategicEventInfo Instance
        {
            get { return StrategicEventInfo._instance; }
        }
        #endregion

        private int _totalWeight;
        private IList<KeyValuePair<StrategicEvent, int>> _eventDataProba = new List<KeyValuePair<StrategicEvent, int>>();
        private IList<string> _typeNames = new List<string>();

        #region Construction
        public StrategicEventInfo()
            : base()
        {
        }
        #endregion 

        public StrategicEvent GetRandomEvent()
        {
            // With weights 3, 5 and 2, the stored bounds are 3, 8 and 10. A draw of 4 skips the
            // first entry (3 <= 4) and stops at the second (8 > 4). If the draw is at least the
            // last bound, or nothing is loaded, i reaches Count and the indexing below throws.
            int randomValue = RandomGenerator.Instance.Next(RandomSeedType.StrategicEvent, _totalWeight);
            int i = 0;
            while (i < _eventDataProba.Count && _eventDataProba[i].Value <= randomValue)
            {
                i++;
            }

            return _eventDataProba[i].Key;
        }

        public StrategicEvent GetEvent(int index)
        {
            // The index is a 1-based position in load order, not an event ID, so GetEvent(1)
            // returns the first event loaded.
            return _eventDataProba[index - 1].Key;
        }

        public IList<int> GetAllIDs()
        {
            IList<int> result = new List<int>();

            // IDs are returned in load order, which is also the order GetEvent indexes.
            foreach (KeyValuePair<StrategicEvent, int> eventData in _eventDataProba)
            {
                result.Add(eventData.Key.ID);
            }

            return result;
        }

        /// <summary>
        /// Each line is tab-separated: ID, type name, weight, a token-required flag, then one count
        /// per token type from Event0 to Event4. Anything after '#' is dropped, and lines left
        /// empty are skipped.
        /// </summary>
        public void LoadCSV(string text)
        {
            using (StringReader reader = new StringReader(text))
            {
                // Counts every physical line, including comment and blank lines, so ParseException
                // reports the real line in the text.
                int index = 0;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    index++;
                    int commentBeginningPosition = line.IndexOf('#');
                    if (commentBeginningPosition != -1)
                    {
                        line = line.Substring(0, commentBeginningPosition);
                    }

                    // Only a line that is exactly empty is skipped. A whitespace-only line goes on
                    // to int.Parse and fails.
                    if (line == string.Empty)
                    {
                        continue;
                    }

                    try
                    {
                        string[] splittedLine = line.Split(new char[] { '\t' });

                        int id = int.Parse(splittedLine[0]);

                        // The first time a type name appears, it is appended and gets the next
                        // index. Later lines reuse the existing index.
                        int typeNameId = _typeNames.IndexOf(splittedLine[1]);

                        if (typeNameId == -1)
                        {
                            _typeNames.Add(splittedLine[1]);
                            typeNameId = _typeNames.Count - 1;
                        }

                        // The running total after this line becomes this event's cumulative bound,
                        // stored in the pair added below.
                        _totalWeight += int.Parse(splittedLine[2]);

                        bool hasTokenRequired = int.Parse(splittedLine[3]) != 0; //have a token required now (begin supplementary investigation)

                        Dictionary<TokenType, int> neededTokenSets = new Dictionary<TokenType, int>();
                        if (hasTokenRequired)
                        {
                            // The number of token columns is the span of the enum from Event0 to
                            // Event4 inclusive. That span relies on those members being
                            // contiguous, with column 4 mapping to Event0.
                            for (int i = 0; i < (int)TokenType.Event4 - (int)TokenType.Event0 + 1; i++)
                            {
                                // Only positive counts are recorded. Zero or negative columns
                                // leave that token type out of the dictionary.
                                if (int.Parse(splittedLine[4 + i]) > 0)
                                {
                                    neededTokenSets.Add((TokenType)(TokenType.Event0 + i), int.Parse(splittedLine[4 + i]));
                                }
                            }
                        }

                        // Linear scan over every event already loaded, including events from
                        // earlier LoadCSV calls.
                        foreach (KeyValuePair<StrategicEvent, int> eventData in _eventDataProba)
                        {
                            if (eventData.Key.ID == id)
                            {
                                throw new DuplicateIdException(index, id);
                            }
                        }

                        _eventDataProba.Add(new KeyValuePair<StrategicEvent, int>(new StrategicEvent(id, typeNameId, hasTokenRequired, neededTokenSets), _totalWeight));
                    }
                    catch (Exception)
                    {
                        throw new ParseException(index);
                    }
                }
            }
        }
    }
}
