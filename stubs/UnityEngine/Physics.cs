// Stand-in for Unity's engine: plain physics. Box colliders, rays, overlaps, rigid bodies with
// gravity resting on colliders under them, trigger and collision messages, and driving wheels.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        internal Rigidbody body => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal void Bounds(out Vector3 min, out Vector3 max) => Physics.Box(transform.TransformPoint(center), size, transform.rotation, out min, out max);
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider.body ? collider.body.transform : collider.transform;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Vector3 relativeVelocity, impulse;
    }

    public struct LayerMask
    {
        static string[] layers;
        // Layer names as the project's TagManager.asset lists them, by index.
        static string[] Layers => layers ??= File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"))
            .SkipWhile(l => l.Trim() != "layers:").Skip(1).TakeWhile(l => l.TrimStart().StartsWith("-")).Select(l => l.Trim().Substring(1).Trim()).ToArray();
        public static int NameToLayer(string layerName) => Array.IndexOf(Layers, layerName);
        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(i => i >= 0).Aggregate(0, (m, i) => m | 1 << i);
    }

    public class Rigidbody : Component
    {
        public float mass = 1, drag;
        /// <summary>
        /// Fixed at Unity's default of 0.05 and cannot be set, unlike Unity's angularDrag property.
        /// </summary>
        const float angularDrag = 0.05f;
        public Vector3 velocity, angularVelocity, centerOfMass;
        public bool isKinematic;
        Vector3 force, torque, spin;

        internal Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force) force += f;
            else if (mode == ForceMode.Acceleration) force += f * mass;
            else velocity += mode == ForceMode.Impulse ? f / mass : f;
        }
        public void AddRelativeForce(float x, float y, float z, ForceMode mode) => AddForce(transform.rotation * new Vector3(x, y, z), mode);
        public void AddForceAtPosition(Vector3 f, Vector3 position)
        {
            force += f;
            torque += Vector3.Cross(position - worldCenterOfMass, f);
        }
        public void AddTorque(Vector3 t, ForceMode mode)
        {
            // Impulse and VelocityChange torques are treated like Force here and spread over the
            // next step, whereas Unity changes the angular velocity at once.
            if (mode == ForceMode.Acceleration) spin += t;
            else torque += t;
        }

        internal void Integrate(float dt)
        {
            // Gravity is always applied at Unity's default strength; this stub has no useGravity
            // switch or gravity setting, unlike Unity.
            velocity += (new Vector3(0, -9.81f, 0) + force / mass) * dt;
            velocity *= Mathf.Clamp01(1 - drag * dt);
            // A solid box of the body's collider size turns the torque into angular acceleration.
            var box = GetComponent<BoxCollider>();
            var s = box ? box.size : Vector3.one;
            var local = Quaternion.Inverse(transform.rotation) * torque * (12 / mass);
            var accel = transform.rotation * new Vector3(local.x / (s.y * s.y + s.z * s.z), local.y / (s.x * s.x + s.z * s.z), local.z / (s.x * s.x + s.y * s.y));
            angularVelocity = (angularVelocity + (accel + spin) * dt) * Mathf.Clamp01(1 - angularDrag * dt);
            force = torque = spin = Vector3.zero;

            var com = worldCenterOfMass + velocity * dt;
            var turn = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
            if (turn > 0) transform.rotation = Quaternion.AngleAxis(turn, angularVelocity) * transform.rotation;
            transform.position = com - transform.rotation * centerOfMass;
        }
    }

    public struct WheelHit
    {
        public Vector3 point, normal;
        public float force, sidewaysSlip;
    }

    public class WheelCollider : Collider
    {
        public float steerAngle, motorTorque, brakeTorque;
        /// <summary>
        /// Radius and suspension travel are fixed here, while Unity exposes them as settable
        /// properties of the wheel.
        /// </summary>
        const float radius = 0.35f, suspensionDistance = 0.1f;
        public float rpm { get; private set; }
        public bool isGrounded { get; private set; }
        WheelHit hit;
        float drop, spin;

        Vector3 Centre => transform.TransformPoint(center);
        Quaternion Steered => transform.rotation * Quaternion.Euler(0, steerAngle, 0);

        // One physics step: finds the ground under the wheel, then pushes the body along the steered
        // forward by motor and brake, and grips sideways, as far as the wheel's load allows.
        internal void Step(Rigidbody body, int wheels, float dt)
        {
            Vector3 up = body.transform.up, centre = Centre, com = body.worldCenterOfMass;
            isGrounded = Physics.Cast(centre, -up, out var ground, radius + suspensionDistance, c => !c.isTrigger && c.body != body);
            drop = isGrounded ? Mathf.Max(0, ground.distance - radius) : suspensionDistance;
            var steered = Steered;
            Vector3 fwd = steered * Vector3.forward, side = steered * Vector3.right;
            var v = body.velocity + Vector3.Cross(body.angularVelocity, centre - com);
            float along = Vector3.Dot(v, fwd), sideways = Vector3.Dot(v, side);
            rpm = along / (2 * (float)Math.PI * radius) * 60;
            spin += rpm * 6 * dt;
            hit = default;
            if (!isGrounded) return;
            float share = body.mass / wheels, load = share * 9.81f;
            var push = motorTorque / radius - Mathf.Sign(along) * Mathf.Min(brakeTorque / radius, share * Mathf.Abs(along) / dt);
            var grip = -sideways * share / dt * 0.5f;
            var at = centre + up * Vector3.Dot(com - centre, up);
            body.AddForceAtPosition(fwd * Mathf.Clamp(push, -load, load) + side * Mathf.Clamp(grip, -load, load), at);
            hit = new WheelHit { point = ground.point, normal = ground.normal, force = load, sidewaysSlip = sideways / Mathf.Max(v.magnitude, 1) };
        }

        public bool GetGroundHit(out WheelHit wheelHit)
        {
            wheelHit = hit;
            return isGrounded;
        }
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = Centre - transform.up * drop;
            quat = Steered * Quaternion.Euler(spin, 0, 0);
        }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static BoxCollider[] Active() => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).ToArray();
        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
        static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, float margin) =>
            amin.x < bmax.x - margin && bmin.x < amax.x - margin && amin.y < bmax.y - margin && bmin.y < amax.y - margin && amin.z < bmax.z - margin && bmin.z < amax.z - margin;
        static bool InMask(Collider c, int mask) => (mask & 1 << c.gameObject.layer) != 0;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Cast(origin, direction, out hitInfo, maxDistance, c => InMask(c, layerMask));

        // The nearest box the ray enters; a box the ray starts in is not hit.
        internal static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, Func<BoxCollider, bool> keep)
        {
            hitInfo = default;
            var dir = direction.normalized;
            foreach (var c in Active().Where(keep))
            {
                var back = Quaternion.Inverse(c.transform.rotation);
                Vector3 o = back * (origin - c.transform.TransformPoint(c.center)), d = back * dir;
                float near = 0, far = maxDistance;
                int face = -1;
                float sign = 0;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float oi = Axis(o, i), di = Axis(d, i), h = Axis(c.size, i) / 2;
                    if (Math.Abs(di) < 1e-9f)
                    {
                        if (oi < -h || oi > h) near = float.MaxValue;
                        continue;
                    }
                    float t1 = (-h - oi) / di, t2 = (h - oi) / di, s = di > 0 ? -1 : 1;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > near) { near = t1; face = i; sign = s; }
                    far = Math.Min(far, t2);
                }
                if (face < 0 || near > far) continue;
                maxDistance = near;
                var n = new Vector3(face == 0 ? sign : 0, face == 1 ? sign : 0, face == 2 ? sign : 0);
                hitInfo = new RaycastHit { point = origin + dir * near, normal = c.transform.rotation * n, distance = near, collider = c };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) => OverlapBox(center, halfExtents, Quaternion.identity, -1);
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int mask)
        {
            // The query and each collider are both reduced to world-aligned bounding boxes, so
            // turned boxes can count as overlapping where Unity's exact box test would not.
            Box(center, halfExtents * 2, orientation, out var qmin, out var qmax);
            return Active().Where(c => InMask(c, mask)).Where(c =>
            {
                c.Bounds(out var min, out var max);
                return Overlap(qmin, qmax, min, max, 0);
            }).ToArray();
        }

        // The world box around a turned box.
        internal static void Box(Vector3 centre, Vector3 size, Quaternion rotation, out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                var p = centre + rotation * new Vector3(((i & 1) - 0.5f) * size.x, ((i >> 1 & 1) - 0.5f) * size.y, ((i >> 2 & 1) - 0.5f) * size.z);
                min = new Vector3(N.Vector3.Min(min.Num, p.Num));
                max = new Vector3(N.Vector3.Max(max.Num, p.Num));
            }
        }

        internal static void Step(float dt)
        {
            var bodies = Active().Select(c => c.body).Where(b => b && !b.isKinematic).Distinct().ToArray();
            foreach (var b in bodies)
            {
                var wheels = b.GetComponentsInChildren<WheelCollider>();
                foreach (var w in wheels) w.Step(b, wheels.Length, dt);
                b.GetComponent<BoxCollider>().Bounds(out var before, out _);
                b.Integrate(dt);
                Rest(b, before.y);
            }
            Contacts();
        }

        // A body moving down stops on top of a solid collider that it came down onto.
        static void Rest(Rigidbody b, float before)
        {
            if (b.velocity.y > 0) return;
            b.GetComponent<BoxCollider>().Bounds(out var min, out var max);
            var bottom = min.y;
            // Only the tops of other colliders stop a body here, and sides and undersides let it
            // pass through, whereas Unity resolves contacts on every face.
            foreach (var c in Active().Where(c => !c.isTrigger && c.body != b))
            {
                c.Bounds(out var cmin, out var cmax);
                if (before < cmax.y - 0.05f || bottom >= cmax.y || !Overlap(min, max, new Vector3(cmin.x, min.y, cmin.z), new Vector3(cmax.x, max.y, cmax.z), 0)) continue;
                b.transform.position += new Vector3(0, cmax.y - bottom, 0);
                b.velocity = new Vector3(b.velocity.x, 0, b.velocity.z);
                b.angularVelocity = new Vector3(0, b.angularVelocity.y, 0);
                bottom = cmax.y;
            }
        }

        // Trigger enter/exit and collision enter, for each pair that starts or stops overlapping.
        static void Contacts()
        {
            var cols = Active();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    BoxCollider a = cols[i], b = cols[j];
                    if (!a.body && !b.body || a.body == b.body) continue;
                    a.Bounds(out var amin, out var amax);
                    b.Bounds(out var bmin, out var bmax);
                    if (Overlap(amin, amax, bmin, bmax, 0.01f)) now.Add((a, b));
                }
            // Only enter messages, and exit messages for triggers, are sent here; Unity also sends
            // stay messages and OnCollisionExit.
            foreach (var (a, b) in now.Except(touching))
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Notify(a, "OnTriggerEnter", b);
                    Notify(b, "OnTriggerEnter", a);
                }
                else
                {
                    Notify(a, "OnCollisionEnter", Hit(a, b));
                    Notify(b, "OnCollisionEnter", Hit(b, a));
                }
            }
            foreach (var (a, b) in touching.Except(now).Where(p => (p.Item1.isTrigger || p.Item2.isTrigger) && p.Item1 && p.Item2))
            {
                Notify(a, "OnTriggerExit", b);
                Notify(b, "OnTriggerExit", a);
            }
            touching = now;
        }

        static Collision Hit(Collider self, Collider other)
        {
            Rigidbody mine = self.body, theirs = other.body;
            var relative = (mine ? mine.velocity : Vector3.zero) - (theirs ? theirs.velocity : Vector3.zero);
            // This impulse is the relative velocity times one body's mass, not the contact impulse
            // that Unity's solver reports.
            return new Collision { gameObject = other.gameObject, relativeVelocity = relative, impulse = relative * (mine ? mine.mass : theirs.mass) };
        }

        static void Notify(Collider c, string message, object arg)
        {
            foreach (var b in c.gameObject.components.OfType<MonoBehaviour>().ToArray()) Engine.Send(b, message, arg);
        }
    }
}
