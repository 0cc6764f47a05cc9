/*
 * Orders Bubble objects ascending by gUniqueIdPerLevel, returning 1, -1 or 0, so equal ids count
 * as ties.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BubbleZSort: IComparer<Bubble>
{
    public int Compare(Bubble x, Bubble y)
    {
      //Compare Rank
      if (x.gUniqueIdPerLevel > y.gUniqueIdPerLevel)
      {
        return 1;
      }
      else if (x.gUniqueIdPerLevel < y.gUniqueIdPerLevel)
      {
        return -1;
      }
      
      return 0;
    }
}
