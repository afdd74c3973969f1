-- 数据库结构(SQLite),run.sh在数据库不存在时用它和sample.sql建库
create table Node(NodeID integer primary key, NodeName text not null, NodeDir text not null, ParentID integer not null default 0, ListPageHtmlEx integer not null default 0, Purview text not null default '', ContentModel text not null default '');
create table Model(ModelID integer primary key, ModelName text not null, ItemName text not null, TableName text not null, ThumbNail text not null default '1');
create table ModelField(FieldID integer primary key, ModelID integer not null, FieldName text not null, FieldAlias text not null, FieldType text not null, IsNotNull integer not null default 0, Content text not null default '', OrderID integer not null default 0);
create table CommonModel(GeneralID integer primary key, NodeID integer, ModelID integer, ItemID integer, TableName text, Title text, Inputer text, Status integer, Hits integer, InfoID text, SpecialID text, UpDateType integer, UpDateTime datetime, TagKey text, Titlecolor text, CreateTime datetime, IsBid integer, DefaultSkins integer, FirstNodeID integer, TitleStyle text, ParentTree text, TopImg text, PdfLink text, PYtitle text);
create table C_Article(ID integer primary key, author text, content text, period text, attach text, attachsize text, soft text, softsize text, pics text, thumb text, source text, FIT_source text, chart text, map text);
create table DocTempGroup(GroupID integer primary key, GroupName text not null);
create table DocTemplate(TempID integer primary key, GroupID integer not null, TempType integer not null, TempName text not null);
create table Log(LogID integer primary key, Title text, ScriptName text, Message text, Category text, UserName text, UserIP text, Timestamp datetime);
create table KeyWord(KeywordID integer primary key, KeywordText text not null);
create table Sensitivity(ID integer primary key, Keyname text not null);
