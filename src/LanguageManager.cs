/*
 * Holds localized UI strings for four languages in a list built in Awake and returns the one
 * matching the device language for a key. Each entry stores an array indexed by the Language enum,
 * whose last member sizes it. The first Awake claims the static instance, which callers reach
 * through Instance().
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager : MonoBehaviour {
	public enum Language
	{
		Korean,
		Japanese,
		Chinese,
		English,
		/// <summary>
		/// Not a language: its value, 4, is the number of real languages and sets the length of
		/// each data array.
		/// </summary>
		LanguageCount,
	};

	struct LanguageSet
	{
		public string key;
		public string[] data;
	};

	private SystemLanguage deviceLang;

	private List<LanguageSet> langSetList = new List<LanguageSet>();

	private static LanguageManager instance = null;

	void Awake(){
		// Read once here, and GetLanguage always switches on this stored value.
		deviceLang = Application.systemLanguage;

		AddLanguageEntity("TOUCHSTART", "시작하려면 터치하세요", "開始するには、タッチしてください", "触摸屏开始", "Touch screen to Start");
		AddLanguageEntity("REMOVEAD", "광고제거", "広告削除", "广告删除", "Remove Ad");
		AddLanguageEntity("PURCHASE", "[광고제거] 구매하시겠습니까?", "[広告削除] 購入しますか？", "[广告删除] 你想买？", "[Remove Ad] Would you buy?");
		AddLanguageEntity("PURCHASED", "구매하였습니다", "購入しました。", "买了它。", "Purchased.");
		AddLanguageEntity("YES", "예", "はい", "四", "Yes");
		AddLanguageEntity("NO", "아니오", "いいえ", "没有", "No");
		AddLanguageEntity("CLOSE", "닫 기", "閉じる", "关", "Close");
		AddLanguageEntity("OPTION", "환경설정", "オプション", "选项", "Options");
		AddLanguageEntity("BGM", "배경음악", "音楽", "背景音乐", "BGM");
		AddLanguageEntity("EFFECT", "효과음", "効果音", "音效", "FX Sound");
		AddLanguageEntity("RESET", "게임 초기화", "リセットゲーム", "重置游戏", "Reset Game");
		AddLanguageEntity("LOAD", "불러오기", "負荷", "加载", "Load");
		AddLanguageEntity("SAVE", "저장하기", "セーブ", "保存", "Save");
		AddLanguageEntity("SAVED", "저장하였습니다", "保存しました。", "它已被保存。", "Saved");
		AddLanguageEntity("ENDINGCOLLECTION", "엔딩 도감", "エンディング図鑑", "期末账面", "Ending Collection");
		AddLanguageEntity("INPUTNAME", "당신의 이름을 입력하세요", "あなたの名前を入力してください", "输入您的姓名", "Input your name");
		AddLanguageEntity("GAMESTART", "게임 시작", "ゲーム開始", "开始游戏", "Game Start");
		AddLanguageEntity("SAVEQUESTION", "현재 상태까지 저장하시겠습니까?", "現在の状態まで保存しますか？", "你想节省高达现状如何？", "Do you want to save the current state?");
		AddLanguageEntity("LOADQUESTION", "저장된 게임을 불러오시겠습니까?", "保存されたゲームをロードしますか？", "你想装一比赛？", "Would you like to load the saved game?");
		AddLanguageEntity("RESETQUESTION", "주의!! 모든 정보가 손실됩니다.\n초기화 하시겠습니까?", "注意！すべての情報が失われます。\n初期化しますか？", "注意！所有的信息将丢失。\n您确定要初始化？", "Caution! All information is lost. \nDo you initialize it?");

		// The table is filled before this check, so a second manager still builds its own list
		// while Instance keeps returning the first.
		if (instance == null){
			instance = this;
		}
	}

	public static LanguageManager Instance()
	{
		return instance;
	}

	void AddLanguageEntity(string key, string kr, string jp, string cn, string en){
		LanguageSet newLang;
		newLang = new LanguageSet();
		newLang.key = key;
		newLang.data = new string[(int)Language.LanguageCount];
		newLang.data[(int)Language.Korean] = kr;
		newLang.data[(int)Language.Japanese] = jp;
		newLang.data[(int)Language.Chinese] = cn;
		newLang.data[(int)Language.English] = en;

		langSetList.Add(newLang);
	}

	/// <summary>
	/// Searches linearly for an exact, case-sensitive key match. With duplicate keys the first
	/// added entry wins, and an unknown key returns the string Error.
	/// </summary>
	public string GetLanguage(string key)
	{
		for(int i = 0; i < langSetList.Count; i++ )
		{
			if ( langSetList[i].key.Equals(key) )
			{
				switch(deviceLang)
				{
					case SystemLanguage.Korean:
						return langSetList[i].data[(int)Language.Korean];
					case SystemLanguage.Japanese:
						return langSetList[i].data[(int)Language.Japanese];
					case SystemLanguage.Chinese:
					// Generic, Simplified and Traditional Chinese all read the single Chinese
					// column.
					case SystemLanguage.ChineseSimplified:
					case SystemLanguage.ChineseTraditional:
						return langSetList[i].data[(int)Language.Chinese];
					default:
						// Any other device language, such as French, falls back to English.
						return langSetList[i].data[(int)Language.English];
				}
			}
		}

		return "Error";
	}
}
