/*
 * An Arms projectile with no behaviour of its own, only an extra Layintongzi reference hidden from
 * the inspector.
 */
using UnityEngine;

public class shou : Arms
{
    [HideInInspector]
    public Layintongzi lz;
}
