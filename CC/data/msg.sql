-- Template of each user's Users/<user>/msg.db; the build runs it through sqlite3 into msg.db beside CC.exe.
create table autoReply(id integer primary key, name text, type text);
create table tipMusic(id integer primary key, name text, musicurl text, type text);
create table chatgroup(id integer primary key, GroupId text, GroupName text, Type text, AddTime text, OrderId text);
create table statusinfo(id integer primary key, name text, onlinetype integer, type integer);
-- strangers (groupid 82) and recent contacts (83)
create table friend(id integer primary key, friendid text, friendname text, headernum text, userid text, online text, groupid text);
-- the friend list: presence goes to every fname outside the blacklist (groupid 81)
create table msgFriend(id integer primary key, fid text, fname text, groupid text, groupname text, online text, header text);
create table msgGroup(id integer primary key, GId text, GName text, GType text, OId text, AddTime text);
-- senddate holds '@' where ':' belongs
create table MessageLog(id integer primary key, sender text, receiver text, receiverheadernum text, receiverusername text,
    message text, messageimg text, senddate text, messtype integer, sendheadernum text, senderusername text,
    FontName text, sendertruename text, recevertruename text, isread integer not null default 0);
-- one row of per-user settings
create table config(IsTop integer, IsShowIcon integer, IsHide integer, IsLock integer, minute integer,
    MsgKeyStr text, MsgKey integer, CutKeyStr text, CutKey integer, Shortcut integer,
    IsSound integer, IsNowWinSound integer, RemindMode integer, IsChatWin integer, ChatWinCount integer,
    IsAutoMsg integer, AutoMsgTitle text, IsMap integer, StrangerCount integer, RecentCount integer,
    IsSaveLog integer, LogOut integer);

insert into statusinfo(name, onlinetype, type) values('我有空', 1, 1);
insert into statusinfo(name, onlinetype, type) values('忙碌中', 2, 2);
insert into statusinfo(name, onlinetype, type) values('不在电脑旁', 3, 3);
insert into statusinfo(name, onlinetype, type) values('接听电话中', 4, 4);
insert into statusinfo(name, onlinetype, type) values('外出就餐', 5, 5);
insert into statusinfo(name, onlinetype, type) values('稍后', 6, 3);

insert into tipMusic(name, musicurl, type) values('系统消息', 'sound/tip.wav', '4');
insert into tipMusic(name, musicurl, type) values('好友下线', 'sound/tip.wav', '3');
insert into tipMusic(name, musicurl, type) values('好友上线', 'sound/tip.wav', '2');
insert into tipMusic(name, musicurl, type) values('消息提示', 'sound/tip.wav', '1');

insert into config values(0, 1, 0, 0, 10, 'Ctrl+Alt+Z', 90, 'Ctrl+Alt+A', 65, 0,
    1, 0, 0, 1, 10, 0, '', 0, 20, 20, 1, 1);
