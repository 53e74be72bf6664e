/*
 * Moves a character each physics step using the EntityManager on the same object. UpdateFreeze
 * first rebuilds the Rigidbody constraints from the Stunt, Slow and Root totals. UpdateMove then
 * shifts the transform along the Direction given to SetDirection, at a speed reduced by Slow.
 */
using UnityEngine;
using UnityEngine.Networking;

public class EntityBehavior : NetworkBehaviour
{
    EntityManager   em;
    Rigidbody       rb;
    Animator        ator;

    RigidbodyConstraints _defaultconstr;
    Vector3 Direction = Vector3.zero;

    public void SetDirection(Vector3 direction) { Direction = direction; }

    void    Start()
    {
        em = GetComponent<EntityManager>();
        rb = GetComponent<Rigidbody>();
        ator = GetComponent<Animator>();
        _defaultconstr = rb.constraints;
    }

    void    FixedUpdate()
    {
        UpdateFreeze();
        UpdateMove();
    }

    public void UpdateMove()
    {
        if (em && rb)
        {
            // Speed and animation rate both scale by 1 - Slow: Slow 0.25 with MouvSpeed 5 gives
            // 3.75 units per second and an animator speed of 0.75.
            float tmp = (1 - em.Slow) * em.MouvSpeed;
            ator.speed = tmp / em.MouvSpeed;
            Move(Direction, tmp, Time.deltaTime);
        }
    }

    public void UpdateFreeze()
    {
        if (em && rb)
        {
            bool solid = (em.Stunt == 1 || em.Slow == 1 || em.Root == 1);
            bool vsolid = (em.Stunt == 1);
            // Starting from the defaults each step lets a freeze lift as soon as its total falls
            // below 1.
            rb.constraints = _defaultconstr;
            if (solid)
                rb.constraints |= RigidbodyConstraints.FreezePosition;
            if (vsolid)
                rb.constraints |= RigidbodyConstraints.FreezeRotationY;
        }
    }

    public void Move(Vector3 _direction, float _speed, float _time)
    {
        Vector3 tmp = _direction.normalized * _speed * _time;
        transform.position += tmp;
    }

    public bool tp(ref Vector3 last, Vector3 _pos)
    {
        // Jumps only when _pos is more than one unit from last, first saving the position left
        // behind in last.
        if (Vector3.Distance(last, _pos) > 1)
        { last = transform.position; transform.position = _pos; return true; }
        return false;
    }

    public void backmove(float magnitude)
    {
        Vector3 direction = -transform.forward;
        transform.position += direction * magnitude;
    }
}
