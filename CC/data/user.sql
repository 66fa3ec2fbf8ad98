-- The accounts saved by the login box (UserInfo), user.db beside CC.exe; password is DES-encoded.
create table userinfo(UserName text primary key, password text, DefaultLogin integer not null default 1,
    IsSavePassword integer not null default 0, IsAutoLogin integer not null default 0,
    HeaderNum integer not null default 0, isLogin integer not null default 0);
