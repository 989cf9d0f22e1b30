// Stand-in for the game engine: Physics2D, a plain 2D physics of axis-aligned boxes - bodies fall and
// move, non-trigger boxes stop dynamic bodies, trigger and collision messages, raycasts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

  public static class Physics2D {

    public static Vector2 gravity = new Vector2(0f, -9.81f);

    /// <summary>Every layer but "Ignore Raycast".</summary>
    public const int DefaultRaycastLayers = ~(1 << 2);

    /// <summary>Two boxes closer than this count as touching (a body resting on a platform).</summary>
    const float Touch = 0.01f;
    /// <summary>Overlaps smaller than this are float noise, not a penetration.</summary>
    const float Slop = 1e-5f;

    static readonly List<Rigidbody2D> _bodies = new List<Rigidbody2D>();
    static readonly List<Collider2D> _colliders = new List<Collider2D>();
    static int _nextOrder;
    static List<Contact> _contacts = new List<Contact>();

    struct Box {
      public float minX, minY, maxX, maxY;
      public Box(Bounds b) { minX = b.min.x; minY = b.min.y; maxX = b.max.x; maxY = b.max.y; }
      public Box Shift(float dx, float dy) { Box r = this; r.minX += dx; r.maxX += dx; r.minY += dy; r.maxY += dy; return r; }
      /// <summary>Overlap along x and y (negative when apart).</summary>
      public float OverlapX(Box o) { return Mathf.Min(maxX, o.maxX) - Mathf.Max(minX, o.minX); }
      public float OverlapY(Box o) { return Mathf.Min(maxY, o.maxY) - Mathf.Max(minY, o.minY); }
    }

    /// <summary>A collider taking part in this step, with its box and its body (raw: the attached
    /// one; body: the same if it moves, null for none or a Static one).</summary>
    sealed class Live {
      public Collider2D collider;
      public Box box;
      public Rigidbody2D raw, body;
    }

    /// <summary>Two colliders touching (a before b in registration order), trigger or not.</summary>
    struct Contact {
      public Collider2D a, b;
      public bool trigger;
      public bool Same(Contact o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) && trigger == o.trigger; }
    }

    /// <summary>Called when a body is attached; an asset's (a prefab's) never takes part.</summary>
    internal static void Register(Rigidbody2D body) {
      if (!body.gameObject._isAsset) { _bodies.Add(body); }
    }

    internal static void Register(Collider2D collider) {
      if (collider.gameObject._isAsset) { return; }
      collider._order = _nextOrder++;
      _colliders.Add(collider);
    }

    static bool IsLive(Collider2D c) {
      return c != null && c.enabled && c.gameObject.activeInHierarchy;
    }

    static bool IsLive(Rigidbody2D body) {
      return body != null && body.gameObject.activeInHierarchy;
    }

    /// <summary>The enabled colliders of active objects, in registration order.</summary>
    static List<Live> LiveColliders() {
      List<Live> live = new List<Live>();
      foreach (Collider2D c in _colliders) {
        if (!IsLive(c)) { continue; }
        Rigidbody2D raw = c.attachedRigidbody;
        bool moves = IsLive(raw) && raw.bodyType != RigidbodyType2D.Static;
        live.Add(new Live { collider = c, box = new Box(c.bounds), raw = raw, body = moves ? raw : null });
      }
      return live;
    }

    /// <summary>One physics step (the host's frame loop calls it after FixedUpdate): moves the
    /// bodies, pushes dynamic ones out of solid boxes, then sends the trigger and collision
    /// messages. A step of no time (timeScale 0) does nothing, as the engine runs no physics then.</summary>
    internal static void Step(float dt) {
      if (dt <= 0f) { return; }
      _bodies.RemoveAll(b => b == null);
      _colliders.RemoveAll(c => c == null);
      List<Live> live = LiveColliders();
      foreach (Rigidbody2D body in _bodies) {
        if (!IsLive(body) || body.bodyType == RigidbodyType2D.Static) {
          body._force = Vector2.zero;
          continue;
        }
        if (body.bodyType == RigidbodyType2D.Dynamic) {
          body.velocity += (gravity * body.gravityScale + body._force / body.mass) * dt;
        }
        body._force = Vector2.zero;
        Vector2 move = body.velocity * dt;
        if (move.x != 0f || move.y != 0f) { Move(live, body, move); }
        if (body.bodyType == RigidbodyType2D.Dynamic) { Resolve(live, body, move); }
      }
      SendContacts(live);
    }

    static void Move(List<Live> live, Rigidbody2D body, Vector2 delta) {
      body.position += delta;
      foreach (Live l in live) {
        if (ReferenceEquals(l.raw, body)) { l.box = l.box.Shift(delta.x, delta.y); }
      }
    }

    /// <summary>Pushes the dynamic body's solid boxes out of every other solid box: along the axis it
    /// came in on (the one it was clear on before this move), else the one of least penetration,
    /// zeroing the velocity into the box.</summary>
    static void Resolve(List<Live> live, Rigidbody2D body, Vector2 move) {
      foreach (Live own in live) {
        if (own.collider.isTrigger || !ReferenceEquals(own.raw, body)) { continue; }
        foreach (Live other in live) {
          if (other.collider.isTrigger || ReferenceEquals(other.raw, body)) { continue; }
          Box mine = own.box, box = other.box;
          float ox = mine.OverlapX(box), oy = mine.OverlapY(box);
          if (ox <= Slop || oy <= Slop) { continue; }
          Box before = mine.Shift(-move.x, -move.y);
          bool clearX = before.OverlapX(box) <= Slop, clearY = before.OverlapY(box) <= Slop;
          bool alongY = clearY && !clearX ? true : clearX && !clearY ? false : oy <= ox;
          Vector2 v = body.velocity;
          float dx = 0f, dy = 0f;
          if (alongY) {
            bool above = mine.minY + mine.maxY >= box.minY + box.maxY;
            dy = above ? oy : -oy;
            if (above ? v.y < 0f : v.y > 0f) { v.y = 0f; }
          } else {
            bool right = mine.minX + mine.maxX >= box.minX + box.maxX;
            dx = right ? ox : -ox;
            if (right ? v.x < 0f : v.x > 0f) { v.x = 0f; }
          }
          body.velocity = v;
          Move(live, body, new Vector2(dx, dy));
        }
      }
    }

    /// <summary>Finds the touching pairs (at least one side on a Dynamic or Kinematic body; a
    /// non-trigger pair needs a Dynamic one) and sends Exit for pairs gone since the last step, then
    /// Enter for new ones and Stay for lasting ones, to both sides.</summary>
    static void SendContacts(List<Live> live) {
      List<Contact> now = new List<Contact>();
      for (int i = 0; i < live.Count; i++) {
        Live p = live[i];
        if (p.body == null) { continue; }
        for (int j = 0; j < live.Count; j++) {
          Live q = live[j];
          if (j == i || (q.body != null && j < i) || ReferenceEquals(p.raw, q.raw)) { continue; }
          bool trigger = p.collider.isTrigger || q.collider.isTrigger;
          float ox = p.box.OverlapX(q.box), oy = p.box.OverlapY(q.box);
          if (trigger) {
            if (ox <= Slop || oy <= Slop) { continue; }
          } else {
            bool dynamic = p.body.bodyType == RigidbodyType2D.Dynamic || (q.body != null && q.body.bodyType == RigidbodyType2D.Dynamic);
            if (!dynamic || ox < -Touch || oy < -Touch || (ox <= Slop && oy <= Slop)) { continue; }
          }
          bool pFirst = p.collider._order < q.collider._order;
          now.Add(new Contact { a = pFirst ? p.collider : q.collider, b = pFirst ? q.collider : p.collider, trigger = trigger });
        }
      }
      now.Sort((x, y) => x.a._order != y.a._order ? x.a._order.CompareTo(y.a._order) : x.b._order.CompareTo(y.b._order));

      List<Contact> before = _contacts;
      _contacts = now;
      foreach (Contact old in before) {
        if (!now.Exists(c => c.Same(old))) { Send(old, "Exit"); }
      }
      foreach (Contact c in now) {
        Send(c, before.Exists(o => o.Same(c)) ? "Stay" : "Enter");
      }
    }

    static void Send(Contact c, string phase) {
      if (c.trigger) {
        SendBoth(c.a, "OnTrigger" + phase + "2D", c.b);
        SendBoth(c.b, "OnTrigger" + phase + "2D", c.a);
      } else {
        SendBoth(c.a, "OnCollision" + phase + "2D", new Collision2D(c.b));
        SendBoth(c.b, "OnCollision" + phase + "2D", new Collision2D(c.a));
      }
    }

    /// <summary>Sends to the collider's object and, if it is another one, to its body's object;
    /// destroyed or inactive receivers get nothing.</summary>
    static void SendBoth(Collider2D receiver, string method, object arg) {
      if (receiver == null || !receiver.gameObject.activeInHierarchy) { return; }
      GameObject go = receiver.gameObject;
      Messages.Send(go, method, arg);
      Rigidbody2D body = receiver.attachedRigidbody;
      if (body != null && body.gameObject != go && body.gameObject.activeInHierarchy) {
        Messages.Send(body.gameObject, method, arg);
      }
    }

    /// <summary>The nearest collider (triggers included) on the layers of layerMask that the ray
    /// from origin along direction meets within distance; a ray starting inside a box hits it at
    /// distance 0.</summary>
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
      List<RaycastHit2D> hits = Cast(origin, direction, distance, layerMask);
      return hits.Count > 0 ? hits[0] : default;
    }

    /// <summary>Fills results with the hits nearest first (as many as fit) and returns their
    /// count (triggers included); the filter picks the layers.</summary>
    public static int Raycast(Vector2 origin, Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results, float distance = Mathf.Infinity) {
      int mask = contactFilter.useLayerMask ? contactFilter.layerMask.value : ~0;
      List<RaycastHit2D> hits = Cast(origin, direction, distance, mask);
      int n = Mathf.Min(hits.Count, results.Length);
      for (int i = 0; i < n; i++) { results[i] = hits[i]; }
      return n;
    }

    static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
      List<RaycastHit2D> hits = new List<RaycastHit2D>();
      Vector2 d = direction.normalized;
      foreach (Collider2D c in _colliders) {
        if (!IsLive(c) || (layerMask & (1 << c.gameObject.layer)) == 0) { continue; }
        Box box = new Box(c.bounds);
        float near = 0f, far = distance;
        if (!Slab(origin.x, d.x, box.minX, box.maxX, ref near, ref far) || !Slab(origin.y, d.y, box.minY, box.maxY, ref near, ref far)) {
          continue;
        }
        hits.Add(new RaycastHit2D { collider = c, distance = near, point = origin + d * near });
      }
      // OrderBy is stable: ties keep registration order.
      return hits.OrderBy(h => h.distance).ToList();
    }

    /// <summary>Narrows [near, far] to where the ray is between min and max on one axis.</summary>
    static bool Slab(float o, float d, float min, float max, ref float near, ref float far) {
      if (d == 0f) { return o >= min && o <= max; }
      float t1 = (min - o) / d, t2 = (max - o) / d;
      if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
      near = Mathf.Max(near, t1);
      far = Mathf.Min(far, t2);
      return near <= far;
    }
  }
}
