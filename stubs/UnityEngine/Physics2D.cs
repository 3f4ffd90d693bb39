// Stand-in for Unity's 2D trigger messages: box overlaps of colliders, no physics; not Unity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Triggers
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // After FixedUpdate, as Unity's physics step: a pair with a trigger in it that starts to
        // overlap gets OnTriggerEnter2D on both objects, one that stops gets OnTriggerExit2D.
        internal static void Step()
        {
            var colliders = Engine.live.OfType<Collider2D>().Where(c => !c.destroyed && c.enabled && c.go.activeInHierarchy).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            // No Rigidbody2D is needed for a pair to count here, unlike Unity, which sends trigger
            // messages only when one of the two has one.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && Overlap(colliders[i], colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Tell(pair, "OnTriggerEnter2D");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Tell(pair, "OnTriggerExit2D");
            touching.Clear();
            touching.UnionWith(now);
        }

        internal static void ResetState() => touching.Clear();

        /// <summary>
        /// Colliders are compared as unrotated boxes, unlike Unity, where a box collider turns with
        /// its transform.
        /// </summary>
        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position, sa = a.transform.lossyScale, sb = b.transform.lossyScale;
            float ax = pa.x + a.offset.x * sa.x, ay = pa.y + a.offset.y * sa.y, bx = pb.x + b.offset.x * sb.x, by = pb.y + b.offset.y * sb.y;
            return System.Math.Abs(ax - bx) * 2 < System.Math.Abs(a.size.x * sa.x) + System.Math.Abs(b.size.x * sb.x)
                && System.Math.Abs(ay - by) * 2 < System.Math.Abs(a.size.y * sa.y) + System.Math.Abs(b.size.y * sb.y);
        }

        static void Tell((Collider2D a, Collider2D b) pair, string message)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                if (!self.destroyed)
                    foreach (var c in self.go.components.ToArray())
                        if (c is MonoBehaviour m && !m.destroyed && m.enabled) Engine.SendArgs(m, message, new object[] { other });
        }
    }
}
