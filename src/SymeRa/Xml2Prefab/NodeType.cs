/*
 * UI node kinds, each given an explicit numeric code from 0 to 28 in declaration order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace SymeRa.Xml2Prefab
{
	public enum NodeType
	{
		UIWindow = 0,
		FullPage = 1,
		PopPage = 2,
		Container = 3,
		Item = 4,
		Label = 5,
		Input = 6,
		Img = 7,
		Button = 8,
		CheckBox = 9,
		ProgressBar = 10,
		ProgressStepBar = 11,
		Reward = 12,
		Army = 13,
		Marquee = 14,
		Percent = 15,
		Totem = 16,
		ButtonGroup = 17, //会将所有button加入管理器List<Button>， 修改material（可能会修改图片）
		TabGroup = 18, //会将所有button加入管理器List<Button>，会修改图片
		TabStatus=19, //将节点变灰或修改图片
		List = 20,
		Grid = 21,
		ListView = 22,
		ScrollView = 23,
		Refer = 24,
		Head = 25,
        Body = 26,
        Foot = 27,
        /// <summary>
        /// None is 28, the last code, so an unset NodeType defaults to UIWindow instead.
        /// </summary>
        None = 28,
	}
}
