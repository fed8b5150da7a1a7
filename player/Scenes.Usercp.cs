using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    // The profile scene `usercp`: the canvas with the HUD (Animator, avatar), the info and avatar tabs, the update and
    // change-password popups (each a _PopupMessage carrying its form), and the stat-row and avatar-cell templates
    // (kept active under an inactive holder: usercp instantiates them without activating them).
    public static partial class Scenes
    {
        static partial void UsercpChildren()
        {
            var cp = Host.Find("usercp").GetComponent<usercp>();
            var canvas = cp.Canvas = Child(cp.transform, "Canvas");
            var hud = cp.hudGroup = Child(canvas.transform, "hudGroup");
            hud.AddComponent<Animator>();
            cp.btnBack = LabelButton(hud.transform, "btnBack", "Quay lại");
            cp.avaGroup = Child<_PlayerScript>(hud.transform, "avaGroup");
            cp.titleInfo = LabelButton(canvas.transform, "titleInfo", "Thông tin");
            cp.InfoPress = cp.titleInfo.image;
            cp.titleAva = LabelButton(canvas.transform, "titleAva", "Ảnh đại diện");
            cp.AvaPress = cp.titleAva.image;
            cp.tabInfo = Child(canvas.transform, "tabInfo");
            cp.btnUpdate = LabelButton(cp.tabInfo.transform, "btnUpdate", "Cập nhật thông tin");
            cp.btnChangePass = LabelButton(cp.tabInfo.transform, "btnChangePass", "Đổi mật khẩu");
            cp.contentStat = Child(cp.tabInfo.transform, "contentStat");
            cp.tabAva = Child(canvas.transform, "tabAva");
            cp.tabAva.SetActive(false);
            cp.avaContent = Child(cp.tabAva.transform, "avaContent");

            var prefabs = Child(cp.transform, "prefabs");
            prefabs.SetActive(false);
            cp.cellStat = Child<melderia_stat>(prefabs.transform, "cellStat").gameObject;
            var ava = Child<melderia_avatar>(prefabs.transform, "avaCell");
            ava.avatar = ava.gameObject.AddComponent<Image>();
            cp.avaCell = ava.gameObject.AddComponent<Button>();
            cp.avaCell.image = ava.avatar;
            cp.Rect = Child(prefabs.transform, "Rect");
            Child<Text>(cp.Rect.transform, "selected").text = "Đang dùng";   // the marker on the current avatar

            var up = cp.updateGroup = Form(canvas.transform, "updateGroup");
            cp.updateIns = up.gameObject.AddComponent<update>();
            cp.updateIns.pm = up;
            var gender = cp.updateIns.gender = Child<ToggleGroup>(up.transform, "gender");
            foreach (var name in new[] { "male", "female" }) Child<Toggle>(gender.transform, name).group = gender;

            var cpw = cp.changepassGroup = Form(canvas.transform, "changepassGroup");
            cp.changepassIns = cpw.gameObject.AddComponent<changepass>();
            cp.changepassIns.pm = cpw;
        }

        // An inactive _PopupMessage panel: title, content and its two buttons (the form's own fields are filled by the engine).
        static _PopupMessage Form(Transform parent, string name)
        {
            var pm = Inactive<_PopupMessage>(parent, name);
            pm.title = Child<Text>(pm.transform, "title");
            pm.content = Child<Text>(pm.transform, "content");
            pm.button1 = LabelButton(pm.transform, "button1", "");
            pm.button2 = LabelButton(pm.transform, "button2", "");
            return pm;
        }
    }
}
