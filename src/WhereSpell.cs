/*
 * Draws a circle with a LineRenderer around the SpellPlayer's hit point while an aimed spell slot
 * is launched and in range: radius 5 for slot 0, 3 for slot 2 and 8 for slot 3. It reads the
 * flags, the in-range array and the hit from the SpellPlayer in its parents each frame, and slot 1
 * never draws.
 */
using UnityEngine;
using UnityEngine.Networking;

public class WhereSpell : MonoBehaviour
{

    SpellsScript[] PlayerSpells;
    LineRenderer linerend;

    bool[] spelllaunched = new bool[4];

    float Radius;
    float thetascale = 0.01f;
    int size;
    float Theta;

    // Use this for initialization
    void Start()
    {
        linerend = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        spelllaunched = GetComponentInParent<SpellPlayer>().spelllaunched;

        Theta = 0;

        // 1 / 0.01 + 1 gives 101 vertices.
        size = (int)(1.0f / thetascale + 1);
        linerend.SetVertexCount(size);

        if (spelllaunched[0] && GetComponentInParent<SpellPlayer>().isInRange[0] == true)
        {
            linerend.enabled = true;
            for (int i = 0; i < size; ++i)
            {
                // Theta grows before each point, so the 101 points run from 0.0628 to 0.0628 + 2π
                // radians and the last one lands on the first, closing the circle.
                Theta += (2.0f * Mathf.PI * thetascale);

                // The points lie flat at the hit's height, 5 units from the hit point.
                linerend.SetPosition(i, new Vector3(
                    GetComponentInParent<SpellPlayer>().hit.point.x + 5 * Mathf.Cos(Theta),
                    GetComponentInParent<SpellPlayer>().hit.point.y,
                    GetComponentInParent<SpellPlayer>().hit.point.z + 5 * Mathf.Sin(Theta)));
            }
        }
        // Theta is not reset between blocks, which only shifts where the circle starts; when
        // several slots qualify, later blocks overwrite the same vertices, so slot 3 takes
        // priority over 2 and 2 over 0.
        if (spelllaunched[2] && GetComponentInParent<SpellPlayer>().isInRange[2] == true)
        {
            linerend.enabled = true;
            for (int i = 0; i < size; ++i)
            {
                Theta += (2.0f * Mathf.PI * thetascale);

                linerend.SetPosition(i, new Vector3(
                    GetComponentInParent<SpellPlayer>().hit.point.x + 3 * Mathf.Cos(Theta),
                    GetComponentInParent<SpellPlayer>().hit.point.y,
                    GetComponentInParent<SpellPlayer>().hit.point.z + 3 * Mathf.Sin(Theta)));
            }
        }
        if(spelllaunched[3] && GetComponentInParent<SpellPlayer>().isInRange[3] == true)
        {
            linerend.enabled = true;
            for (int i = 0; i < size; ++i)
            {
                Theta += (2.0f * Mathf.PI * thetascale);

                linerend.SetPosition(i, new Vector3(
                    GetComponentInParent<SpellPlayer>().hit.point.x + 8 * Mathf.Cos(Theta),
                    GetComponentInParent<SpellPlayer>().hit.point.y,
                    GetComponentInParent<SpellPlayer>().hit.point.z + 8 * Mathf.Sin(Theta)));
            }
        }
        // Off whenever no slot with a circle is aimed in range.
        else if (!(spelllaunched[0] && GetComponentInParent<SpellPlayer>().isInRange[0]) && !(spelllaunched[2] && GetComponentInParent<SpellPlayer>().isInRange[2]))
        {
            linerend.enabled = false;
        }
    }
}
