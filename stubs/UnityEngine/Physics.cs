// Stand-in for the Unity engine, not Unity itself: every collider is a box of the given size,
// centred on its object's position and not turned with it. Engine steps it once a frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Holds(Vector3 point)
        {
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(point[axis] - transform.position[axis]) > size[axis] / 2)
                {
                    return false;
                }
            }
            return true;
        }

        internal bool Overlaps(Collider other)
        {
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(other.transform.position[axis] - transform.position[axis]) >= (size[axis] + other.size[axis]) / 2)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class Collision
    {
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;

        internal Collision(Collider collider)
        {
            this.collider = collider;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToList();

        // The nearest box that the ray meets within maxDistance, skipping one that holds the origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            float nearest = maxDistance;
            foreach (Collider box in Colliders().Where(c => !c.Holds(origin)))
            {
                float enter = 0, exit = nearest;
                for (int axis = 0; axis < 3 && enter <= exit; axis++)
                {
                    float from = origin[axis] - box.transform.position[axis], half = box.size[axis] / 2;
                    if (Math.Abs(direction[axis]) < 1e-6f)
                    {
                        if (Math.Abs(from) > half)
                        {
                            exit = -1;
                        }
                        continue;
                    }
                    float near = (-half - from) / direction[axis], far = (half - from) / direction[axis];
                    enter = Math.Max(enter, Math.Min(near, far));
                    exit = Math.Min(exit, Math.Max(near, far));
                }
                if (enter <= exit)
                {
                    nearest = enter;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }

        // Boxes that begin to overlap get OnTriggerEnter when either is a trigger (the trigger's
        // object first), else OnCollisionEnter; a contact that ends gets OnCollisionExit.
        internal static void Step()
        {
            // Contacts are only reported: nothing is pushed apart or moved by a Rigidbody's
            // velocity, whereas Unity's physics does both.
            List<Collider> colliders = Colliders();
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // A pair counts whether or not either object has a Rigidbody, whereas Unity
                    // sends these messages only when one of the two has one.
                    if (a.gameObject != b.gameObject && a.Overlaps(b))
                    {
                        touching.Add(b.isTrigger && !a.isTrigger ? (b, a) : (a, b));
                    }
                }
            }
            foreach ((Collider a, Collider b) in touching.Where(pair => !contacts.Contains(pair)))
            {
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b);
                    b.gameObject.SendMessage("OnTriggerEnter", a);
                }
                else
                {
                    a.gameObject.SendMessage("OnCollisionEnter", new Collision(b));
                    b.gameObject.SendMessage("OnCollisionEnter", new Collision(a));
                }
            }
            // OnTriggerExit, OnTriggerStay and OnCollisionStay are never sent here, whereas Unity
            // sends them as well.
            foreach ((Collider a, Collider b) in contacts.Where(pair => !touching.Contains(pair) && !pair.Item1.isTrigger && !pair.Item2.isTrigger))
            {
                a.gameObject.SendMessage("OnCollisionExit", new Collision(b));
                b.gameObject.SendMessage("OnCollisionExit", new Collision(a));
            }
            contacts = touching;
        }

        internal static void Clear()
        {
            contacts.Clear();
        }
    }
}
