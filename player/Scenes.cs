using UnityEngine;

namespace Player
{
    // The scene list, in build order: the root scripts the code shows live in each scene and the children it looks up
    // (one file per scene: Scenes.<scene>.cs). No scene files exist; the engine fills every other scene reference the
    // way a scene file would.
    public static partial class Scenes
    {
        public static void Register()
        {
            Host.RegisterScene("Main_2", () =>
            {
                Root<login>("login");
                Root<TemplateWarpClient>("TemplateWarpClient");
                Root<WarpChannel>("WarpChannel");
                Root<ImageSheet>("ImageSheet");
                // One clip per AudioList member, as the sound manager indexes them.
                Root<SoundManager>("SoundManager").clips = System.Array.ConvertAll(System.Enum.GetNames(typeof(AudioList)), n => new AudioClip { name = n });
                BuildLogin();
            });
            Host.RegisterScene("List_game_Portable", BuildLobby);
            Host.RegisterScene("List_game_portable_streamer", BuildStreamerLobby);
            Host.RegisterScene("Game_Xocdia_V2", BuildXocdia);
            Host.RegisterScene("Game_TaiXiu", BuildTaiXiu);
            Host.RegisterScene("usercp", BuildUsercp);
        }

        static partial void BuildLogin();

        static void BuildLobby()
        {
            var root = Root<list_game>("list_game").gameObject;
            LobbyChildren();
            Popups1(root);
            Popups2(root);
        }
        static partial void LobbyChildren();
        // The popups the lobbies (and tables) open: part 1 (top-up, mailbox, user info, histories), part 2 (the rest).
        static partial void Popups1(GameObject root);
        static partial void Popups2(GameObject root);

        static void BuildStreamerLobby()
        {
            var root = Root<list_game_streamer>("list_game_streamer").gameObject;
            StreamerLobbyChildren();
            Popups1(root);
            Popups2(root);
        }
        static partial void StreamerLobbyChildren();

        static void BuildXocdia()
        {
            Root<XocdiaGameManager>("XocdiaGameManager");
            var ui = Root<XocdiaUIController>("XocdiaUIController").gameObject;
            XocdiaChildren();
            Popups1(ui);
        }
        static partial void XocdiaChildren();

        static void BuildTaiXiu()
        {
            Root<TaiXiuGameManager>("TaiXiuGameManager");
            var ui = Root<TaiXiuUIController>("TaiXiuUIController").gameObject;
            TaiXiuChildren();
            Popups1(ui);
        }
        static partial void TaiXiuChildren();

        static void BuildUsercp()
        {
            Root<usercp>("usercp");
            UsercpChildren();
        }
        static partial void UsercpChildren();

        public static T Root<T>(string name) where T : Component
        {
            return new GameObject(name).AddComponent<T>();
        }

        // A child object the code looks up by name or index; fields it is assigned to are then not filled by the engine.
        public static GameObject Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            return go;
        }

        public static T Child<T>(Transform parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }
    }
}
