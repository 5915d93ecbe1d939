/*
 * Builds every dungeon enemy prefab and registers it under "Enemies/<name>". For each enemy,
 * Enemy<T> makes the root with its fixed children, components and stats. The code then fills that
 * enemy's own fields: extra particle systems and, for shooters, a projectile prefab. Clips gives
 * its Animator the default hit and death clips plus the listed clips, and Asset turns the root
 * into a prefab. Stats, Attack and Clip only build values, the stat block and the clip tuples that
 * Clips takes in.
 */
using UnityEngine;

namespace Host
{
    public static partial class Prefabs
    {
        static void RegisterDungeon()
        {
            // Stats per enemy: strength, vitality, defence and their growth per dungeon level;
            // hit multipliers up/center/down (fast hits weak, slow hits strong).
            var kasa = Enemy<KasaObakeController>("KasaObake", Stats(150, 600, 40, 15, 320, 6));
            // PSAtt is added after the seven children Enemy creates, so it becomes child 7 and
            // does not shift their indexes.
            kasa.PSAtt = Ps("PSAtt", kasa.transform);
            // The extra ExecutePS event comes first, then Attack adds its own: ExecutePS 0.5,
            // SetCancel 0.9, ApplyDmg 1.0, EndAttack 1.5.
            Clips(kasa, Attack(1.5f, Ev(0.5f, "ExecutePS")),
                Clip("isHidden", 2.5f, Ev(2.2f, "EndHidden"), Ev(2.5f, "EndAttackDodge")));
            Asset("Enemies/KasaObake", kasa.gameObject);

            // Masuku and Ningyo only take up hits: those count in full.
            var masuku = Enemy<Masuku>("Masuku", Stats(160, 550, 40, 16, 300, 6, 1f, 1f, 1f), "Confuse", 20);
            masuku.Evade = Ps("PSEvade", masuku.transform);
            // Must follow Enemy, because Shooter names the projectile from NameEnemy
            // ("MasukuBullet").
            Shooter(masuku, out masuku.Bullet, out masuku.BulletPos);
            Clips(masuku, Clip("isAttacking", 1.5f, Ev(0.9f, "SetCancel"), Ev(1f, "Shooting"), Ev(1.5f, "EndAttack")),
                Clip("Evade", 0.6f, Ev(0.6f, "EndEvade")));
            Asset("Enemies/Masuku", masuku.gameObject);

            var ningyo = Enemy<Ningyo>("Ningyo", Stats(130, 500, 35, 14, 280, 5, 1f, 1f, 1f));
            ningyo.Evade = Ps("PSEvade", ningyo.transform);
            // The second attack deals damage twice, at 1.0 and 1.6, within its 2.2 seconds.
            Clips(ningyo, Attack(1.5f),
                Clip("isAttacking2", 2.2f, Ev(0.9f, "SetCancel"), Ev(1f, "ApplyDmg"), Ev(1.6f, "ApplyDmg"), Ev(2.2f, "EndAttack2")),
                Clip("Evade", 0.6f, Ev(0.6f, "EndEvade")));
            Asset("Enemies/Ningyo", ningyo.gameObject);

            var paya = Enemy<PayaSako>("PayaSako", Stats(130, 500, 45, 12, 260, 7));
            Clips(paya, Attack(1.5f),
                Clip("isWeak", 3f, Ev(0.3f, "SetWeakTrue"), Ev(2.7f, "SetWeakFalse"), Ev(3f, "endWeak")));
            Asset("Enemies/PayaSako", paya.gameObject);

            var ranpu = Enemy<Ranpu>("Ranpu", Stats(130, 600, 40, 13, 320, 6), "Confuse", 15);
            Clips(ranpu, Attack(1.5f), Clip("Bright", 1.5f, Ev(0.5f, "Bright"), Ev(1.5f, "EndBrightAnim")));
            Asset("Enemies/Ranpu", ranpu.gameObject);

            var spider = Enemy<SpiderWood>("SpiderWood", Stats(140, 550, 40, 14, 300, 6), "Poison", 30);
            Shooter(spider, out spider.Bullet, out spider.BulletPos);
            Clips(spider, Attack(1.5f), Clip("isShooting", 1.5f, Ev(1f, "Shooting"), Ev(1.5f, "EndShootAnim")));
            Asset("Enemies/SpiderWood", spider.gameObject);

            var yurei = Enemy<Yurei>("Yurei", Stats(150, 600, 40, 15, 320, 6), "Poison", 25);
            // Two material slots, dissolved together when it dies.
            yurei.SkeletonBurn.GetComponent<SkinnedMeshRenderer>().sharedMaterials = new Material[2];
            Shooter(yurei, out yurei.Bullet, out yurei.BulletPos);
            Clips(yurei, Clip("isAttacking", 1.5f, Ev(0.9f, "SetCancel"), Ev(1f, "MakeApplyDmg"), Ev(1.5f, "EndShootAnim")),
                Clip("isAttacking2", 1.5f, Ev(1f, "Shooting"), Ev(1.5f, "EndShootAnim")),
                Clip("isAttacking3", 2f, Ev(0.8f, "Shooting"), Ev(1.3f, "ShootAgain"), Ev(2f, "EndShootAnim")));
            Asset("Enemies/Yurei", yurei.gameObject);

            // The boss: shielded (blocked hits only chip) except in the window of its wind-up,
            // which it plays at half speed.
            var boss = Enemy<Tsukurite>("Tsukurite", Stats(180, 1500, 130, 18, 600, 10), "Stun", 10);
            // The attack particles are a child of the root and start inactive.
            boss.Attack = Ps("PSAttack", boss.transform);
            boss.Attack.gameObject.SetActive(false);
            boss.Stun = Build.Go("Stun", boss.transform, false);
            // Cancel window of the slow attack: 0.5 to 1.0, with damage at 1.1. The fast attack's
            // window is 0.3 to 0.6, with damage at 0.7. The boss passes its own isHit and isDeath,
            // which Clips adds after its defaults. isStun is written as a bare tuple because Clip
            // always sets loop to false.
            Clips(boss,
                Clip("isAttacking", 1.6f, Ev(0.5f, "ActiveCanCancel"), Ev(0.5f, "CanHit"), Ev(0.5f, "ReduceSpeed"),
                    Ev(1f, "FalseCanCancel"), Ev(1f, "AugmentSpeed"), Ev(1.1f, "ApplyDmg"), Ev(1.6f, "EndAttack")),
                Clip("FastAttack", 1.2f, Ev(0.3f, "ActiveCanCancel"), Ev(0.3f, "CanHit"), Ev(0.6f, "FalseCanCancel"),
                    Ev(0.7f, "ApplyDmg"), Ev(1.2f, "EndAttack")),
                Clip("isHit", 0.5f, Ev(0f, "AugmentSpeed"), Ev(0.5f, "GoToIDLEStun")),
                ("isStun", 1f, true, new AnimationEvent[0]),
                Clip("FakeIDLEDeath", 3f, Ev(3f, "EndIDLEDeath")),
                Clip("SpecialAttack", 2f, Ev(1.2f, "SpecialAtck"), Ev(2f, "EndSpecialAttack")),
                Clip("isDeath", 1f));
            Asset("Enemies/Tsukurite", boss.gameObject);
        }

        /// <summary>
        /// Only strength, vitality, defence, their growth and the three hit multipliers vary.
        /// Precision 128 (+8), agility 0, luck 5 (+1), evasion 128 (+8), _MCB 1.5 and _PW 10 are
        /// the same for every enemy. Example: Stats(150, 600, 40, 15, 320, 6) gives KasaObake _STRB
        /// 150, _VTB 600, _DEFB 40 and growths 15, 320, 6, with the multipliers 0.65, 1, 1.35.
        /// </summary>
        static CharacterStats Stats(int str, int vit, int def, int growStr, int growVit, int growDef, float up = 0.65f, float center = 1f, float down = 1.35f)
        {
            return new CharacterStats
            {
                _STRB = str, _VTB = vit, _DEFB = def, _PRB = 128, _AGB = 0, _LCKB = 5, _EVB = 128, _MCB = 1.5f,
                _GROWSTR = growStr, _GROWVT = growVit, _GROWDEF = growDef, _GROWPR = 8, _GROWLCK = 1, _GROWEV = 8,
                _UP = up, _CENTER = center, _DOWN = down, _PW = 10
            };
        }

        /// <summary>
        /// An enemy root tagged Enemy, its Animator and AlteredStates, and its children by index:
        /// 0 PSGuard (block spark / Ranpu's glow), 1 PSHit, 2 Skeleton, 3 PSShield (PayaSako's guard),
        /// 4 SkeletonBurn, 5 DamageNumbPos, 6 ParticlePosition.
        /// </summary>
        static T Enemy<T>(string name, CharacterStats stats, string state = "", int stateChance = 0) where T : Enemy
        {
            var go = new GameObject(name) { tag = "Enemy" };
            // Creation order fixes the child indexes listed above, so adding a child earlier here
            // shifts every later index.
            Ps("PSGuard", go.transform);
            Ps("PSHit", go.transform);
            var skeleton = Build.Go("Skeleton", go.transform);
            skeleton.AddComponent<SkinnedMeshRenderer>();
            Ps("PSShield", go.transform);
            var burn = Build.Go("SkeletonBurn", go.transform, false);
            burn.AddComponent<SkinnedMeshRenderer>();
            // The damage number spawns 2.5 units above the root; the particle point is at 1.2.
            Build.Go("DamageNumbPos", go.transform).transform.localPosition = new Vector3(0f, 2.5f, 0f);
            var particles = Build.Go("ParticlePosition", go.transform);
            particles.transform.localPosition = new Vector3(0f, 1.2f, 0f);
            // The Animator must exist here, because Clips later fetches it with GetComponent.
            go.AddComponent<Animator>();
            var enemy = go.AddComponent<T>();
            enemy._AS = go.AddComponent<AlteredStates>();
            enemy.Stats = stats;
            // RegisterAll runs RegisterObjects before RegisterDungeon, so this path is already
            // registered.
            enemy._DamageNumb = Resources.Load<GameObject>("Particle/DamageNumber");
            enemy.Skeleton = skeleton;
            enemy.SkeletonBurn = burn;
            enemy.ParticlePosition = particles;
            enemy.NameEnemy = name;
            enemy.ASName = state;
            enemy.ProbabilityState = stateChance;
            return enemy;
        }

        /// <summary>
        /// A projectile prefab of its own (ProjLoop flies along -X and hits the PlayerCollision
        /// collider) and the point it leaves from, in front of the enemy.
        /// </summary>
        static void Shooter(Enemy enemy, out GameObject bullet, out GameObject from)
        {
            // The spawn point sits 0.8 in front along -X, at the same height as ParticlePosition.
            from = Build.Go("BulletPos", enemy.transform);
            from.transform.localPosition = new Vector3(-0.8f, 1.2f, 0f);
            // The projectile is a separate root, not parented to the enemy. It becomes a prefab
            // but gets no Resources path, so it can only be reached through the enemy's Bullet
            // field.
            bullet = new GameObject(enemy.NameEnemy + "Bullet");
            var box = bullet.AddComponent<BoxCollider>();
            // A trigger collider, so hits register without physical collision.
            box.isTrigger = true;
            box.size = new Vector3(0.4f, 0.4f, 0.4f);
            bullet.AddComponent<ProjLoop>();
            Engine.MakePrefab(bullet);
        }

        /// <summary>The plain melee attack: cancellable until SetCancel, the hit, then the end.</summary>
        static (string, float, bool, AnimationEvent[]) Attack(float length, params AnimationEvent[] more)
        {
            // The list starts with the caller's events, and the initializer appends the three
            // fixed ones. For length 1.5 these are SetCancel at 0.9, ApplyDmg at 1.0 and EndAttack
            // at 1.5.
            var ev = new System.Collections.Generic.List<AnimationEvent>(more)
            {
                Ev(length * 0.6f, "SetCancel"), Ev(length * 0.6f + 0.1f, "ApplyDmg"), Ev(length, "EndAttack")
            };
            return ("isAttacking", length, false, ev.ToArray());
        }

        static (string, float, bool, AnimationEvent[]) Clip(string name, float length, params AnimationEvent[] events)
        {
            // Always non-looping; a looping clip has to be passed as a literal tuple.
            return (name, length, false, events);
        }

        /// <summary>The given clips plus the plain hit and death clips unless given.</summary>
        static void Clips(Enemy enemy, params (string name, float length, bool loop, AnimationEvent[] events)[] clips)
        {
            var animator = enemy.GetComponent<Animator>();
            // The defaults are added before the given clips, so an enemy's own isHit or isDeath
            // comes after them.
            animator.AddClip("isHit", 0.5f, false, Ev(0.5f, "EndHit"));
            animator.AddClip("isDeath", 1f, false);
            foreach (var c in clips) animator.AddClip(c.name, c.length, c.loop, c.events);
        }
    }
}
