/*
 * Base component for a hired unit linked to a Tower; it reports a sell price by level, draws its
 * range circle in the editor, and offers virtual hooks for ticking, upgrading and selling.
 */
using UnityEngine;

public class HiredHand: MonoBehaviour
{
    public int sellValueLv1;
    public int sellValueLv2;
    public int sellValueLv3;

    /// <summary>
    /// Unity does not save this field, so each instance starts at level 1.
    /// </summary>
    [System.NonSerialized]
    public int level = 1;

    public int SellValue
    {
        get
        {
            // Any level other than 1 or 2, including 0, falls through to the level 3 price.
            if (level == 1)
                return sellValueLv1;
            else if (level == 2)
                return sellValueLv2;
            else
                return sellValueLv3;
        }
    }

    public Vector3 originPoint;
    public float range;

    public Tower myTower;
    



    //------------------------FUNCTIONS!----------------------

    public virtual bool Tick() { return false; }

    //rangeindicator
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        FunkyEx.DrawCircle(originPoint, range);
    }


    public virtual void UpgradeLevel() { }
    public virtual void TowerSold() { }
}
