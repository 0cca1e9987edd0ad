// Stand-in for Unity: plain 2D physics. Bodies take forces, torques and gravity; a body that falls
// onto the top of a fixed box lands on it; joints on a body hold it and their motors drive it;
// rays hit axis-aligned boxes. Joint breaks, triggers and other contacts are not simulated.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public float gravityScale = 1;
        internal Vector2 force;
        internal float torque;

        public Vector2 position { get { return transform.position; } }
        /// <summary>
        /// This is always the transform position here, while Unity's centre of mass follows the
        /// shapes of the attached colliders.
        /// </summary>
        public Vector2 worldCenterOfMass { get { return transform.position; } }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force / mass;
            }
            else
            {
                this.force += force;
            }
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position)
        {
            this.force += force;
            Vector2 arm = position - this.position;
            torque += arm.x * force.y - arm.y * force.x;
        }

        public void AddTorque(float torque)
        {
            this.torque += torque;
        }
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public JointMotor2D motor;
        public bool useMotor;
        public bool useLimits;
    }

    public class HingeJoint2D : Joint2D
    {
        public Vector2 connectedAnchor;
        public float jointAngle;
    }

    public class SliderJoint2D : Joint2D
    {
        public float angle;
        public float jointTranslation;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal void Bounds(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            Vector2 half = new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
            min = (Vector2)transform.position - half;
            max = (Vector2)transform.position + half;
        }
    }

    /// Made by whoever sends OnCollisionEnter2D.
    public class Collision2D
    {
        public GameObject gameObject;
        public Rigidbody2D rigidbody;

        public Transform transform { get { return gameObject.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        static BoxCollider2D[] Boxes()
        {
            return Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<BoxCollider2D>()).Where(b => b.enabled && !b.destroyed).ToArray();
        }

        /// The nearest box on a layer in the mask that does not hold the origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            direction.Normalize();
            // Only collider and point are filled, and only box colliders are tested. Unity's hit
            // also carries distance, fraction and normal.
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = distance;
            foreach (BoxCollider2D box in Boxes().Where(b => (layerMask & (1 << b.gameObject.layer)) != 0))
            {
                box.Bounds(out Vector2 min, out Vector2 max);
                // A box that holds the origin is skipped. Unity, with queriesStartInColliders on
                // by default, reports such a box as hit at the origin.
                if (origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y)
                {
                    continue;
                }
                float enter = 0, exit = float.PositiveInfinity;
                if (!Slab(origin.x, direction.x, min.x, max.x, ref enter, ref exit) || !Slab(origin.y, direction.y, min.y, max.y, ref enter, ref exit))
                {
                    continue;
                }
                if (enter <= nearest)
                {
                    nearest = enter;
                    hit.collider = box;
                    hit.point = origin + direction * enter;
                }
            }
            return hit;
        }

        static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(d) < 1e-9f)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d, t2 = (max - o) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        /// One physics step, after FixedUpdate.
        internal static void Step(float dt)
        {
            BoxCollider2D[] ground = Boxes().Where(b => b.GetComponent<Rigidbody2D>() == null).ToArray();
            foreach (Rigidbody2D rb in Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Rigidbody2D>()).ToArray())
            {
                Joint2D joint = rb.gameObject.components.OfType<Joint2D>().FirstOrDefault(j => j.enabled && !j.destroyed);
                if (joint != null)
                {
                    rb.velocity = Vector2.zero;
                    rb.angularVelocity = 0;
                    if (joint.useMotor && joint is HingeJoint2D hinge)
                    {
                        // The motor speed is taken outright and maxMotorTorque is ignored, while
                        // Unity's motor can apply no more than that torque.
                        rb.angularVelocity = hinge.motor.motorSpeed;
                        hinge.jointAngle += hinge.motor.motorSpeed * dt;
                    }
                    if (joint.useMotor && joint is SliderJoint2D slider)
                    {
                        float a = slider.angle * Mathf.Deg2Rad;
                        rb.velocity = new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * slider.motor.motorSpeed;
                        slider.jointTranslation += slider.motor.motorSpeed * dt;
                    }
                }
                else
                {
                    rb.velocity += (rb.force / rb.mass + gravity * rb.gravityScale) * dt;
                    // Torque is divided by mass here, where Unity divides it by the body's
                    // rotational inertia.
                    rb.angularVelocity += rb.torque / rb.mass * Mathf.Rad2Deg * dt;
                }
                rb.force = Vector2.zero;
                rb.torque = 0;
                Vector3 before = rb.transform.position;
                rb.transform.position = before + (Vector3)(rb.velocity * dt);
                rb.transform.rotation = Quaternion.Euler(0, 0, rb.angularVelocity * dt) * rb.transform.rotation;
                if (joint == null)
                {
                    Land(rb, before, ground);
                }
            }
        }

        static void Land(Rigidbody2D rb, Vector3 before, BoxCollider2D[] ground)
        {
            Vector3 p = rb.transform.position;
            BoxCollider2D landed = null;
            float top = float.NegativeInfinity;
            bool touching = false;
            foreach (BoxCollider2D box in ground)
            {
                box.Bounds(out Vector2 min, out Vector2 max);
                if (p.x >= min.x && p.x <= max.x && before.y >= max.y - 1e-4f && p.y < max.y && max.y > top)
                {
                    landed = box;
                    top = max.y;
                    touching = Math.Abs(before.y - max.y) < 1e-4f && before.x >= min.x && before.x <= max.x;
                }
            }
            if (landed == null)
            {
                return;
            }
            rb.transform.position = new Vector3(p.x, top, p.z);
            rb.velocity = Vector2.zero;
            rb.angularVelocity = 0;
            if (!touching)
            {
                Engine.Send(rb.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = landed.gameObject }, false);
                Engine.Send(landed.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = rb.gameObject, rigidbody = rb }, false);
            }
        }
    }
}
