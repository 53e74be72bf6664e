// Stand-in of the game engine (Unity): navigation, plain. The navigation mesh is the area of the active terrains;
// an agent walks straight toward its destination over the terrain's height.
namespace UnityEngine
{
    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 m_vDestination;
        bool m_bHasDestination;
        float m_fCurrentSpeed;

        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8f;
        public float radius { get; set; } = 0.5f;
        const float AngularSpeed = 120f;

        /// <summary>Whether the agent stands over a terrain (the navigation mesh).</summary>
        public bool isOnNavMesh { get { float h; return isActiveAndEnabled && Terrain.At(transform.position, out h) != null; } }

        /// <summary>Straight-line distance left to the destination (0 with none).</summary>
        public float remainingDistance { get { return m_bHasDestination ? Vector3.Distance(transform.position, m_vDestination) : 0f; } }

        /// <summary>Sets the destination, moved onto the terrain the agent stands on; false when the agent is off it.</summary>
        public bool SetDestination(Vector3 target)
        {
            float h;
            Terrain t = isActiveAndEnabled ? Terrain.At(transform.position, out h) : null;
            if (t == null) { Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh."); return false; }
            m_vDestination = t.Clamp(target);
            m_bHasDestination = true;
            return true;
        }

        /// <summary>Puts the agent at the position on the ground, with no destination; false when it is off the terrain.</summary>
        public bool Warp(Vector3 newPosition)
        {
            float h;
            if (Terrain.At(newPosition, out h) == null) return false;
            transform.position = new Vector3(newPosition.x, h, newPosition.z);
            m_bHasDestination = false; m_fCurrentSpeed = 0f;
            return true;
        }

        internal override void EngineUpdate(float dt)
        {
            float h;
            if (!enabled || !m_bHasDestination || Terrain.At(transform.position, out h) == null) return;
            Vector3 pos = transform.position, to = m_vDestination - pos;
            to.y = 0f;
            float dist = to.magnitude;
            if (dist < 1e-4f) { m_fCurrentSpeed = 0f; transform.position = new Vector3(pos.x, h, pos.z); return; }
            m_fCurrentSpeed = Mathf.Min(speed, m_fCurrentSpeed + acceleration * dt);
            Vector3 dir = to / dist;
            pos += dir * Mathf.Min(m_fCurrentSpeed * dt, dist);
            Terrain.At(pos, out h);
            transform.position = new Vector3(pos.x, h, pos.z);
            Quaternion look = Quaternion.LookRotation(dir), r = transform.rotation;
            float angle = 2f * (float)System.Math.Acos(Mathf.Min(1f, Mathf.Abs(Quaternion.Dot(r, look)))) * Mathf.Rad2Deg;
            transform.rotation = angle <= AngularSpeed * dt ? look : Quaternion.Slerp(r, look, AngularSpeed * dt / angle);
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public float distance { get; set; }
        public bool hit { get; set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static int GetAreaFromName(string areaName)
        {
            int i;
            return areaName != null && PhysicsWorld.s_areas.TryGetValue(areaName, out i) ? i : -1;
        }

        /// <summary>Traces from source toward target over the terrain under source; true when it stops at the terrain's
        /// edge first (or source is off the terrain). The hit position is where it stopped.</summary>
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            float h;
            Terrain t = Terrain.At(sourcePosition, out h);
            hit = new NavMeshHit { position = sourcePosition, hit = true };
            if (t == null) return true;
            Vector3 o = t.transform.position, s = t.terrainData.size;
            float k = 1f;
            for (int i = 0; i < 3; i += 2)
            {
                float d = targetPosition[i] - sourcePosition[i];
                if (targetPosition[i] < o[i]) k = Mathf.Min(k, (o[i] - sourcePosition[i]) / d);
                if (targetPosition[i] > o[i] + s[i]) k = Mathf.Min(k, (o[i] + s[i] - sourcePosition[i]) / d);
            }
            Vector3 p = t.Clamp(sourcePosition + (targetPosition - sourcePosition) * k);
            hit = new NavMeshHit { position = p, distance = Vector3.Distance(sourcePosition, p), hit = k < 1f };
            return k < 1f;
        }
    }
}

namespace UnityEngine.AI
{
    // The project imports this namespace; its navigation types are the ones in UnityEngine above.
    static class NamespaceMarker { }
}
