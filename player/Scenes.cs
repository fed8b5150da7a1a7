using UnityEngine;

namespace Player
{
    // The scene list, in build order: the root scripts the code shows live in each scene and the children it looks up.
    // No scene files exist; the engine fills every other scene reference the way a scene file would.
    public static class Scenes
    {
        public static void Register()
        {
            Host.RegisterScene("Main_2", () =>
            {
                Root<login>("login");
                Root<TemplateWarpClient>("TemplateWarpClient");
                Root<WarpChannel>("WarpChannel");
                Root<ImageSheet>("ImageSheet");
                Root<SoundManager>("SoundManager");
            });
            Host.RegisterScene("List_game_Portable", () => Root<list_game>("list_game"));
            Host.RegisterScene("List_game_portable_streamer", () => Root<list_game_streamer>("list_game_streamer"));
            Host.RegisterScene("Game_Xocdia_V2", () =>
            {
                Root<XocdiaGameManager>("XocdiaGameManager");
                Root<XocdiaUIController>("XocdiaUIController");
            });
            Host.RegisterScene("Game_TaiXiu", () =>
            {
                Root<TaiXiuGameManager>("TaiXiuGameManager");
                Root<TaiXiuUIController>("TaiXiuUIController");
            });
            Host.RegisterScene("usercp", () => Root<usercp>("usercp"));
        }

        static T Root<T>(string name) where T : Component
        {
            return new GameObject(name).AddComponent<T>();
        }

        static GameObject Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            return go;
        }
    }
}
