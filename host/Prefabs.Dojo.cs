using UnityEngine;

namespace Host
{
    public static partial class Prefabs
    {
        static void RegisterDojo()
        {
            // The practice pole: six stacked pieces knocked off by the slashes, no attack of its own.
            var pole = Enemy<PoleStick>("PoleStick", Stats(10, 100, 0, 0, 0, 0));
            pole.Trainer = true;
            pole.CilinderParts = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                var part = Build.Go("Cilinder" + i, pole.transform);
                part.transform.localPosition = new Vector3(0f, 2.75f - 0.5f * i, 0f);
                part.AddComponent<Rigidbody>().isKinematic = true;
                pole.CilinderParts[i] = part;
            }
            Asset("Enemies/PoleStick", pole.gameObject);

            // The puncher: shielded in the basic tutorial until the player has blocked enough.
            var punch = Enemy<PoleStickPunch>("PoleStickPunch", Stats(60, 600, 20, 0, 0, 0));
            punch.Trainer = true;
            punch.Skeleton.AddComponent<Rigidbody>().isKinematic = true;
            punch.shield = Build.Go("Shield", punch.Skeleton.transform);
            punch.shield.AddComponent<Rigidbody>().isKinematic = true;
            punch._PS = Ps("PSHelpFC", punch.transform);
            punch.HalpFC = Build.Go("HelpFC", punch.transform);
            Clips(punch, Attack(1.5f, Ev(0.3f, "CheckFullCounterHelp")));
            Asset("Enemies/PoleStickPunch", punch.gameObject);

            // The sparring dummy: always blocking, only a full counter gets through.
            var dummy = Enemy<DojoEnemy>("DojoEnemy", Stats(60, 600, 20, 0, 0, 0));
            dummy.Trainer = true;
            dummy.Skeleton.AddComponent<Rigidbody>().isKinematic = true;
            Clips(dummy, Attack(1.5f));
            Asset("Enemies/DojoEnemy", dummy.gameObject);
        }
    }
}
