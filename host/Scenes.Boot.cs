using UnityEngine;
using Make = Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The first scene: the persistent controllers and the loader. WebServiceController asks
        /// for the server time as it starts, and MainLoadingController carries on to the lobby.
        /// </summary>
        static void BuildBoot()
        {
            var app = Make.Go("AppController");
            app.AddComponent<GPSController>();
            PlayerBaseStats(app.AddComponent<AppController>().PlayerStats);
            Make.Add<Database>("Database");
            Make.Add<WebServiceController>("WebServiceController").baseUrl = Game.BaseUrl;
            Make.Add<SaveOfflineController>("SaveOfflineController");
            Make.Add<AnalyticsData>("AnalyticsData");
            Make.Add<FireBaseAnalyticsController>("FireBaseAnalyticsController");
            Make.Add<MainLoadingController>("MainLoadingController");
        }

        /// <summary>
        /// The player's base stats and growth per level, as the boot scene's AppController holds
        /// them (every scene's player uses AppController.PlayerStats). Agility, precision and
        /// evasion are on the 0..2560 scale of CharacterStats.
        /// </summary>
        static void PlayerBaseStats(CharacterStats s)
        {
            s._STRB = 60; s._GROWSTR = 12;
            s._VTB = 1000; s._GROWVT = 150;
            s._DEFB = 40; s._GROWDEF = 8;
            s._PRB = 256; s._GROWPR = 16;
            s._AGB = 512; s._GROWAG = 32;
            s._LCKB = 10; s._GROWLCK = 2;
            s._EVB = 128; s._GROWEV = 16;
            s._MCB = 1.5f; s._GROWMC = 0.05f;
            s._UP = 1f; s._CENTER = 1f; s._DOWN = 1f;
            s._PW = 20;
            s._LVL = 1;
        }
    }
}
