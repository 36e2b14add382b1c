// Vector3 helpers the scripts call: sX.. return the vector with those components set, pX.. with
// them increased; SetPositionX/Y/Z as sX/sY/sZ; GoBack(d) advances along +x.
using UnityEngine;

/// <summary>
/// Each method returns a new Vector3 and leaves the receiver as it was. Vector3 is a struct passed
/// by value, so a call only takes effect when its result is assigned, as in pos = pos.pX(1f).
/// </summary>
public static class Vector3Extensions
{
    public static Vector3 sX(this Vector3 v, float x) { return new Vector3(x, v.y, v.z); }
    public static Vector3 sY(this Vector3 v, float y) { return new Vector3(v.x, y, v.z); }
    public static Vector3 sZ(this Vector3 v, float z) { return new Vector3(v.x, v.y, z); }
    public static Vector3 sXY(this Vector3 v, float x, float y) { return new Vector3(x, y, v.z); }
    public static Vector3 sYZ(this Vector3 v, float y, float z) { return new Vector3(v.x, y, z); }

    public static Vector3 pX(this Vector3 v, float x) { return new Vector3(v.x + x, v.y, v.z); }
    public static Vector3 pY(this Vector3 v, float y) { return new Vector3(v.x, v.y + y, v.z); }
    public static Vector3 pZ(this Vector3 v, float z) { return new Vector3(v.x, v.y, v.z + z); }
    public static Vector3 pXY(this Vector3 v, float x, float y) { return new Vector3(v.x + x, v.y + y, v.z); }
    public static Vector3 pXZ(this Vector3 v, float x, float z) { return new Vector3(v.x + x, v.y, v.z + z); }

    /// <summary>
    /// These give the same results as sX, sY and sZ, e.g. (1,2,3).SetPositionY(5) gives (1,5,3);
    /// nothing is moved, only a vector is returned.
    /// </summary>
    public static Vector3 SetPositionX(this Vector3 v, float x) { return v.sX(x); }
    public static Vector3 SetPositionY(this Vector3 v, float y) { return v.sY(y); }
    public static Vector3 SetPositionZ(this Vector3 v, float z) { return v.sZ(z); }

    /// <summary>
    /// d is added to x: (1,2,3).GoBack(2) gives (3,2,3), and a negative d moves toward -x.
    /// </summary>
    public static Vector3 GoBack(this Vector3 v, float d) { return v.pX(d); }
}
