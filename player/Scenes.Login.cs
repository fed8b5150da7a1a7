/*
 * Fills in the login script of the Main_2 scene: its Canvas, a common group with hotline and
 * version texts, and three _PopupMessage panels for log-in, register and forgot-password. Each
 * panel's inputs and buttons are assigned to the script's fields, and all three panels start
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    // Main_2: the log-in, register and forgot-password panels that login.cs shows and hides, each holding its own fields.
    public static partial class Scenes
    {
        static partial void BuildLogin()
        {
            var l = Host.Find("login").GetComponent<login>();
            // Everything else hangs under Canvas, so it is fetched first and its transform is
            // reused.
            l.Canvas = Child(l.transform, "Canvas");
            Transform canvas = l.Canvas.transform;
            l.commonGroup = Child(canvas, "commonGroup");
            l.hotline = Child<Text>(l.commonGroup.transform, "hotline");
            l.version = Child<Text>(l.commonGroup.transform, "version");

            l.loginGroup = Child<_PopupMessage>(canvas, "loginGroup");
            // Only the log-in panel gets an Animator besides its _PopupMessage.
            l.loginGroup.gameObject.AddComponent<Animator>();
            Transform form = l.loginGroup.transform;
            l.textLoginUsername = Child<InputField>(form, "textLoginUsername");
            l.textLoginPassword = Child<InputField>(form, "textLoginPassword");
            l.saveLogin = Child<Toggle>(form, "saveLogin");
            // Save login starts checked.
            l.saveLogin.isOn = true;
            l.btn_login = Child<Button>(form, "btn_login");
            l.btn_register = Child<Button>(form, "btn_register");
            l.btn_facebook = Child<Button>(form, "btn_facebook");
            l.btn_forgotPassword = Child<Button>(form, "btn_forgotPassword");
            l.loginGroup.gameObject.SetActive(false);   // login.cs shows it once the version config is in

            l.registerGroup = Child<_PopupMessage>(canvas, "registerGroup");
            // form is reused for each panel in turn, so the fields below belong to registerGroup
            // until form is reassigned for forgotPassword.
            form = l.registerGroup.transform;
            l.textRegUsername = Child<InputField>(form, "textRegUsername");
            l.textRegPassword = Child<InputField>(form, "textRegPassword");
            l.textRegRepassword = Child<InputField>(form, "textRegRepassword");
            l.ImgCapcha = Child<RawImage>(form, "ImgCapcha");
            l.ipCapcha = Child<InputField>(form, "ipCapcha");
            l.btnLoadCapcha = Child<Button>(form, "btnLoadCapcha");
            l.btn_registerM = Child<Button>(form, "btn_registerM");
            l.btn_back = Child<Button>(form, "btn_back");
            l.registerGroup.gameObject.SetActive(false);

            l.forgotPassword = Child<_PopupMessage>(canvas, "forgotPassword");
            form = l.forgotPassword.transform;
            l.textAccount = Child<InputField>(form, "textAccount");
            l.textMobile = Child<InputField>(form, "textMobile");
            l.btnSend = Child<Button>(form, "btnSend");
            l.btn_cancel_forgotpass = Child<Button>(form, "btn_cancel_forgotpass");
            // Forgot-password is hidden like register, so none of the three panels is active when
            // the method returns.
            l.forgotPassword.gameObject.SetActive(false);
        }
    }
}
