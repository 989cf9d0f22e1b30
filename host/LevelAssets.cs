using UnityEngine;

/// <summary>
/// Prefabs the level scenes load by name: the two heroes, the effects (pooled, spawned or played
/// by VFXManager) and the grunts' projectiles, plus the background element BackgroundPlacer
/// scatters. Placeholder art throughout.
/// </summary>
public static partial class LevelScenes {

  /// <summary>Background element the scripted levels' BackgroundPlacer copies.</summary>
  public const string GravePrefab = "Backgrounds/Grave";

  public static void RegisterAssets() {
    Engine.RegisterAsset("Characters/Heroes/Orion", () => Hero("Orion"));
    Engine.RegisterAsset("Characters/Heroes/Raven", () => Hero("Raven"));
    Engine.RegisterAsset(PlayerInstance.LAND_EFFECT, () => Effect("LandEffect", PlayerInstance.LAND_EFFECT, 0.5f).gameObject);
    Engine.RegisterAsset(Coin.COIN_COLLECT_EFFECT, () => Sparkle(Effect("Coin_Collect", Coin.COIN_COLLECT_EFFECT, 1f)));
    Engine.RegisterAsset(Coin.COIN_COLLECT_EFFECT_BLUE, () => SpecialCollect("Coin_Collect_Blue"));
    Engine.RegisterAsset(Coin.COIN_COLLECT_EFFECT_PURPLE, () => SpecialCollect("Coin_Collect_Purple"));
    Engine.RegisterAsset(Coin.COIN_COLLECT_EFFECT_WHITE, () => SpecialCollect("Coin_Collect_White"));
    Engine.RegisterAsset(Coin.COIN_EFFECT, CoinEffect);
    Engine.RegisterAsset("Effects/RavenDeathEffect", () => DeathEffect("RavenDeathEffect"));
    Engine.RegisterAsset("Effects/OrionDeathEffect", () => DeathEffect("OrionDeathEffect"));
    foreach (string name in new[] { "Fire", "Lightning_Small", "Lightning_Medium", "Lightning_Long" }) {
      string effect = name;
      Engine.RegisterAsset("Effects/" + effect, () => Make.Art(Make.Go(effect), null).gameObject);
    }
    Engine.RegisterAsset("Effects/AtomicExplosionEffect", () => Make.Art(Make.Go("AtomicExplosionEffect"), Make.Controller("Explosion", "Blue", "Red")).gameObject);
    Engine.RegisterAsset("Effects/CerberusExplosionEffect", () => {
      Effect2D effect = Effect("CerberusExplosionEffect", null, 1f);
      effect.playOnStart = true;
      return effect.gameObject;
    });
    Engine.RegisterAsset("Projectiles/BlueProjectile", () => ProjectilePrefab("BlueProjectile", Platform.COLOR_TYPE.BLUE));
    Engine.RegisterAsset("Projectiles/RedProjectile", () => ProjectilePrefab("RedProjectile", Platform.COLOR_TYPE.RED));
    Engine.RegisterAsset(GravePrefab, () => Make.Art(Make.Go("Grave"), null).gameObject);
  }

  /// <summary>Hero tuning, shared by both heroes.</summary>
  public const float RunSpeed = 6f, JumpForce = 10f, HeightOffset = 0.2f;

  /// <summary>
  /// A hero: a dynamic body whose box stands on its feet (the transform) and reaches 1.2 up, the
  /// PlayerInstance, PlayerView with its blue and red particles, an Art child with the animator and
  /// sprite, and the PlayerController reading keys and touches.
  /// </summary>
  static GameObject Hero(string name) {
    GameObject root = Make.Go(name);
    root.layer = LayerMask.NameToLayer("Player");
    Rigidbody2D body = Make.Add<Rigidbody2D>(root);
    body.gravityScale = 2f;
    Make.Box(root, new Vector2(0.6f, 1.2f), new Vector2(0f, 0.625f), false);

    PlayerInstance hero = Make.Add<PlayerInstance>(root);
    hero.runSpeed = RunSpeed;
    hero.jumpForce = JumpForce;
    hero.heightOffset = HeightOffset;
    hero.color = Platform.COLOR_TYPE.BLUE;

    GameObject art = Make.Go("Art", root.transform, new Vector3(0f, 0.6f, 0f));
    PlayerView view = Make.Add<PlayerView>(root);
    view.regularController = Make.Controller(name + "Regular", "Idle", "Run", "Jump", "DoubleJump", "Fall", "Land", "Pull",
      "Attack", "Bounce_FaceLeft", "Bounce_FaceRight", "Run_Attack_Blue", "Run_Attack_Red", "Jump_Attack_Blue", "Jump_Attack_Red", "Death");
    view.deathController = Make.Controller(name + "Death", "Death");
    Make.Art(art, view.regularController);
    hero.art = art.transform;
    view.blueEffect = Make.Add<ParticleSystem>(Make.Go("BlueEffect", root.transform, new Vector3(0f, 0.6f, 0f)));
    view.redEffect = Make.Add<ParticleSystem>(Make.Go("RedEffect", root.transform, new Vector3(0f, 0.6f, 0f)));

    Make.Add<PlayerController>(root);
    return root;
  }

  /// <summary>A one-shot Effect2D with an animator ("Play", "Blue", "Red"); with a pool name it
  /// plays on enable and goes back to that pool.</summary>
  static Effect2D Effect(string name, string pool, float endTimer) {
    GameObject go = Make.Go(name);
    Effect2D effect = Make.Add<Effect2D>(go);
    effect.spriteRenderer = Make.Art(go, Make.Controller(name, "Play", "Blue", "Red"));
    effect.animator = go.GetComponent<Animator>();
    effect.animName = "Play";
    effect.endTimer = endTimer;
    effect.usePooling = pool != null;
    effect.poolValue = pool;
    effect.playOnStart = pool != null;
    return effect;
  }

  /// <summary>Adds a particle child (with its renderer) to an effect, as the coin scripts expect.</summary>
  static GameObject Sparkle(Effect2D effect) {
    GameObject particles = Make.Go("Particles", effect.transform);
    Make.Add<ParticleSystem>(particles);
    Make.Add<ParticleSystemRenderer>(particles);
    return effect.gameObject;
  }

  /// <summary>
  /// Collect effect of a special coin: sparkles, and a copy of the coin that flies to the coin
  /// highlights at the top of the screen (EffectTween) and then hides.
  /// </summary>
  static GameObject SpecialCollect(string name) {
    Effect2D effect = Effect(name, null, 1f);
    effect.playOnStart = true;
    GameObject flyer = Make.Go("FlyToHud", effect.transform);
    Make.Art(flyer, null);
    EffectTween tween = Make.Add<EffectTween>(flyer);
    tween.endScreenPos = new Vector3(Engine.ScreenWidth / 2f, Engine.ScreenHeight * 0.92f, 10f);
    tween.startDelay = 0.1f;
    tween.tweenTime = 0.6f;
    return Sparkle(effect);
  }

  /// <summary>The glow every coin carries; EffectRandomizer jitters it around the coin every half second.</summary>
  static GameObject CoinEffect() {
    GameObject go = Make.Go("CoinEffect");
    Make.Add<ParticleSystem>(go);
    Make.Add<ParticleSystemRenderer>(go);
    EffectRandomizer randomizer = Make.Add<EffectRandomizer>(go);
    randomizer.axis = new Vector3(1f, 1f, 0f);
    randomizer.randomRange = 0.1f;
    randomizer.cooldown = 0.5f;
    return go;
  }

  /// <summary>
  /// Hero death burst played "Blue" or "Red" by PlayerView; its smoke sprite starts hidden and
  /// EnableAfterDelay shows it a moment later.
  /// </summary>
  static GameObject DeathEffect(string name) {
    Effect2D effect = Effect(name, null, 2f);
    GameObject smoke = Make.Go("Smoke", effect.transform);
    Make.Art(smoke, null).enabled = false;
    Make.Add<EnableAfterDelay>(smoke).delay = 0.3f;
    return effect.gameObject;
  }

  /// <summary>A falling bomb: sprite, dynamic body, trigger box of the given side; it blows up on a
  /// platform, its hit effect hitY above it.</summary>
  internal static GameObject ProjectilePrefab(string name, Platform.COLOR_TYPE color, float size = 0.4f, float hitY = 0.3f) {
    GameObject go = Make.Go(name);
    go.layer = LayerMask.NameToLayer("Projectile");
    Make.Art(go, null);
    Make.Add<Rigidbody2D>(go).bodyType = RigidbodyType2D.Dynamic;
    Make.Box(go, new Vector2(size, size), Vector2.zero, true);
    Projectile projectile = Make.Add<Projectile>(go);
    projectile.color = color;
    projectile.hitEffectDisplacement = new Vector3(0f, hitY, 0f);
    return go;
  }
}
