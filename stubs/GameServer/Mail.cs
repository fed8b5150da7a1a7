// Stand-in for the game's server: the mailbox (messages between users and reward mails, type 1, whose value is claimed as koin).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameServer
{
    public partial class World
    {
        public Dictionary<int, List<Message>> mail = new Dictionary<int, List<Message>>();   // receiver id -> mailbox, newest last
        public int mailPageSize = 20;

        public List<Message> MailOf(Account a)
        {
            if (!mail.TryGetValue(a.id, out var box)) mail[a.id] = box = new List<Message>();
            return box;
        }
    }

    public partial class Server
    {
        partial void MailHandlers()
        {
            On(WarpRequestTypeCode.GET_MESSAGES, (s, t, b) =>
            {
                int status = (int?)b["status"] ?? -1, page = (int?)b["page"] ?? 0;
                var list = State.MailOf(s.User).Where(m => status < 0 || m.status == status).Reverse()
                    .Skip(page * State.mailPageSize).Take(State.mailPageSize).ToList();
                s.Respond(t, 0, JsonUtility.ToJson(new RootMessage { messages = list }));
            });
            On(WarpRequestTypeCode.READ_MESSAGE, (s, t, b) =>
            {
                var m = State.MailOf(s.User).FirstOrDefault(x => x.id == ((int?)b["msgId"] ?? 0) && x.type == 0);
                if (m == null) { s.Respond(t, (int)WarpResponseResultCode.BAD_REQUEST); return; }
                m.status = 1;
                s.Respond(t, 0, JsonUtility.ToJson(new RootMessage { message = m }));
            });
            On(WarpRequestTypeCode.DELETE_MESSAGES, (s, t, b) =>
            {
                var ids = ((string)b["msgIds"] ?? "").Split(',').Select(x => int.TryParse(x, out var id) ? id : 0).ToList();
                int removed = State.MailOf(s.User).RemoveAll(m => ids.Contains(m.id));
                s.Respond(t, removed > 0 ? 0 : (int)WarpResponseResultCode.BAD_REQUEST);
            });
            On(WarpRequestTypeCode.CLAIM_REWARD, (s, t, b) =>
            {
                string value = (string)b["value"] ?? "";
                var rewards = State.MailOf(s.User).Where(m => m.type == 1 && (value == "all" ? m.status == 0 : m.id.ToString() == value)).ToList();
                if (rewards.Count == 0) { s.Respond(t, (int)WarpResponseResultCode.INVALID_CLAIM_VALUE); return; }
                if (rewards.All(m => m.status != 0)) { s.Respond(t, (int)WarpResponseResultCode.ALREADY_CLAIMED); return; }
                foreach (var m in rewards)
                {
                    m.status = 1;
                    s.User.koin += m.value;
                    State.Record(s.User, "claim_reward", m.value, 0, m.title);
                }
                s.Respond(t, 0);
            });
            On(WarpRequestTypeCode.SEND_MESSAGE, (s, t, b) =>
            {
                var to = State.Find((int?)b["receiverId"] ?? 0);
                string content = (string)b["content"] ?? "";
                if (to == null) { s.Respond(t, (int)WarpResponseResultCode.INVALID_USER); return; }
                if (content.Trim() == "") { s.Respond(t, (int)WarpResponseResultCode.BAD_REQUEST); return; }
                Deliver(to, new Message { type = 0, senderId = s.User.id, senderName = s.User.displayName, senderAvatar = s.User.avatar, title = (string)b["title"] ?? "", content = content });
                s.Respond(t, 0);
            });
        }

        // Puts a mail in a user's mailbox with the next free id and today's date.
        public void Deliver(Account to, Message m)
        {
            m.id = State.mail.Values.SelectMany(x => x).Select(x => x.id).DefaultIfEmpty(0).Max() + 1;
            m.createdDate = DateTime.Now.ToString("dd/MM/yyyy HH:mm");
            State.MailOf(to).Add(m);
        }

        // Unread messages and unclaimed rewards: the lobby's mail badge.
        partial void CountUnreadMessages(Account a, ref int count)
        {
            count = State.MailOf(a).Count(m => m.status == 0);
        }
    }
}
