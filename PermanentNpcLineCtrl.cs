/*
 * Scene singleton holding the NPC routes; GetPermanentNpcPosLine returns the route at an index,
 * defaulting to the first, and an out-of-range index throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class PermanentNpcLineCtrl : MonoInstance<PermanentNpcLineCtrl>
{
    public List<PermanentNpcPosCtrl> listLines;

    public static PermanentNpcLineCtrl GetInstance()
    {
        return MonoInstance<PermanentNpcLineCtrl>.instance;
    }

    public PermanentNpcPosCtrl GetPermanentNpcPosLine(int index = 0)
    {
        return listLines[index];
    }
}
