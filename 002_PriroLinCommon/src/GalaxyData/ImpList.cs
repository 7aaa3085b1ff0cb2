/*
 * ImpList pulls the leading positive numbers out of dotted team strings, keeping them in input
 * order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PriroLin.Common.GalaxyData
{
    public static class ImpList
    {
        public static Collection<int> GetImpNumList(Collection<string> impList)
        {
            if (impList == null)
            {
                throw new ArgumentNullException(nameof(impList));
            }

            var impNums = new List<int>();

            foreach (string impTeamString in impList)
            {
                // Only the text before the first dot is parsed. For example, "12.Alpha" gives 12,
                // while "0.x", "-3" and "abc" are skipped. An empty string splits to one empty
                // part and is also skipped. A null element throws. Duplicate numbers are all kept.
                string[] splitString = impTeamString.Split('.');

                if (int.TryParse(splitString[0], out int newNum) &&
                    newNum > 0)
                {
                    impNums.Add(newNum);
                }
            }

            return impNums.ToCollection();
        }
    }
}
