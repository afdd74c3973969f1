-- 示例数据:一个内容模型(文章),四个节点,两个文档模板组,关键字和敏感词
insert into Model values(1, '文章模型', '文章', 'C_Article', '1');
insert into ModelField(ModelID, FieldName, FieldAlias, FieldType, IsNotNull, Content, OrderID) values
 (1, 'author', '作者', 'TextType', 1, '', 1),
 (1, 'content', '内容', 'MultipleHtmlType', 0, '', 2),
 (1, 'period', '有效期', 'DoubleDateType', 0, '', 3),
 (1, 'attach', '附件', 'FileType', 0, 'IsSaveFileSize=True,SaveFileSizeField=attachsize', 4),
 (1, 'soft', '软件', 'Upload', 0, 'IsSaveFileSize=True,SaveFileSizeField=softsize', 5),
 (1, 'pics', '图片', 'MultiPicType', 0, 'IsThumb=True,ThumbField=thumb', 6),
 (1, 'source', '来源', 'SqlType', 0, '', 7),
 (1, 'chart', '图表', 'Charts', 0, '', 8),
 (1, 'map', '地图', 'GoogleMapType', 0, '', 9);
insert into Node values
 (1, '新闻中心', 'news', 0, 0, '<View>alluser</View>', '1'),
 (2, '公司新闻', 'news/company', 1, 1, '<View>alluser</View>', '1'),
 (3, '内部通知', 'notice', 0, 0, '<View>member</View>', '1'),
 (4, '归档', 'archive', 0, 3, '<View>alluser</View>', '1');
insert into DocTempGroup values(1, '新闻模板组'), (2, '通知模板组');
insert into DocTemplate(GroupID, TempType, TempName) values(1, 2, '新闻正文'), (1, 2, '新闻图片'), (2, 2, '通知正文');
insert into KeyWord(KeywordText) values('新闻'), ('公告'), ('产品');
insert into Sensitivity(Keyname) values('赌博'), ('违禁');
