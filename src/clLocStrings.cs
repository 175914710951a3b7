/*
 * Holds the game's on-screen text as static arrays, one array per phrase, each with five entries
 * in the language order of cLST_COUNTRY. The arrays line up by position, so entry i of any table
 * belongs to language cLST_COUNTRY[i]. Adding a language means appending it to cLST_COUNTRY and to
 * every table at the same position. Embedded \n characters set the line breaks of each
 * translation, so the layout can differ per language. The class derives from MonoBehaviour but
 * only declares static fields, so none of them needs an instance.
 */
using UnityEngine;

public class clLocStrings : MonoBehaviour {

	/// <summary>
	/// Language codes by position: 0 en, 1 pt, 2 br, 3 fr, 4 cn. Index 2 gives "br" here and, for
	/// example, "experimente\nos nossos\noutros jogos!" in cLST_NEWSFEED_TITLE. Reordering or
	/// inserting a code without doing the same in every table shifts all translations.
	/// </summary>
	public static string[] cLST_COUNTRY = {"en", "pt", "br", "fr", "cn"};

	/// <summary>
	/// The \n breaks are chosen per translation, so the same phrase spans two or three lines
	/// depending on the language index.
	/// </summary>
	public static string[] cLST_NEWSFEED_TITLE = {"check out our\nother games","experimenta\nos nossos\noutros jogos!","experimente\nos nossos\noutros jogos!","découvrez\nnos autres\njeux !","看看我们的\n其他游戏"};
	public static string[] cLST_NEWSFEED_BTN_GET_NOW = {"get now!","descarregar!","download!","télécharger !","立即下载！"};
	public static string[] cLST_NEWSFEED_BTN_LATER = {"later","mais tarde","mais tarde","plus tard","稍后"};

	/// <summary>
	/// Both share tables hold fragments, not full sentences. Entries here start with a space and
	/// most entries in the next table end with one, so the spacing around neighbouring text lives
	/// in the data.
	/// </summary>
	public static string[] cLST_SHARE_ON_GAME_NAME = {" in #CubeRoll! Can You Beat Me?! @alvaro - http://share.example/CubeRoll"," pontos no Across Infinity!"," pontos no Across Infinity!"," points dans Across Infinity !"," 分 - Across Infinity！"};
	public static string[] cLST_SHARE_CAN_YOU_BEAT_MY_SCORE = {"I Just Scored  ", "Consegues bater o meu recorde? ", "Você consegue fazer mais pontos? ", "Peux-tu battre mon score ? ", "你能超过我的分数吗？"};

	public static string[] cLST_SUB_OPTIONS_SETTINGS_TITLE = {"settings","definições","definições","réglages","设置"};
	public static string[] cLST_SUB_OPTIONS_BTN_SOUND = {"sound","som","som","son","音效"};
	public static string[] cLST_SUB_OPTIONS_BTN_RESTORE_PURCHASES = {"restore\npurchases","recuperar\ncompras","recuperar\ncompras","restaurer\nachats","恢复购买"};
	public static string[] cLST_SUB_OPTIONS_BTN_RESET_TUTORIAL = {"reset\ntutorial","repetir\ntutorial","repetir\ntutorial","recommencer\ntutoriel","重置教程"};
	/// <summary>
	/// A phrase that is the same in several languages is still repeated in each slot, which keeps
	/// the table as long as cLST_COUNTRY.
	/// </summary>
	public static string[] cLST_SUB_OPTIONS_BTN_HD_FX = {"hd fx","hd fx","hd fx","hd fx","高清特效"};

	public static string[] cLST_SUB_SHOP_TITLE = {"shop","loja","loja","magasin","商店"};

	public static string[] cLST_SUB_PAUSE_TITLE = {"paused","pausa","pausado","pause","暂停"};

	public static string[] cLST_SUB_GAME_OVER_TITLE = {"game over","game over","game over","game over","游戏结束"};
	public static string[] cLST_SUB_GAME_OVER_FREE = {"free","grátis","grátis","gratuit","免费"};
	public static string[] cLST_SUB_GAME_OVER_DESC_SCORE = {"score","pontuação","pontuação","score","分数"};
	public static string[] cLST_SUB_GAME_OVER_DESC_BEST = {"best","o teu melhor","o seu melhor","meilleur","最佳战绩"};

	public static string[] cLST_SUB_MAIN_TAP_TO = {"tap to","toca\npara","toque\npara","appuyez\npour","轻触"};
	public static string[] cLST_SUB_MAIN_BTN_NO_ADS = {"no\nads","sem\nads","sem\nads","pas\npubs","去除\n广告"};
	/// <summary>
	/// Holds one vector per language, positioned like the string tables and kept next to the no-ads
	/// button text. All five entries hold the same value (0.69, 0.69, 1.0), so a language can get
	/// its own value by changing only its slot.
	/// </summary>
	public static Vector3[] cLVEC_SUB_MAIN_BTN_NO_ADS_TXT = {new Vector3(0.69f,0.69f,1.0f),new Vector3(0.69f,0.69f,1.0f),new Vector3(0.69f,0.69f,1.0f),new Vector3(0.69f,0.69f,1.0f),new Vector3(0.69f,0.69f,1.0f)};

	public static string[] cLST_POPUP_TITLE_TUTORIAL = {"tutorial","tutorial","tutorial","tutoriel","教程"};
	public static string[] cLST_POPUP_MSG_WILL_SHOW_NEXT_TIME_PLAY_GAME = {"the tutorial will\nshow next time\nyou play the game!","o tutorial irá\naparecer na\npróxima vez\nque jogares!","o tutorial irá\nsurgir na próxima vez\nque você jogar!","le tutoriel va\ns'afficher à la\nprochaine partie !","教程将在\n下次玩游戏时\n出现"};
	public static string[] cLST_POPUP_BTN_OK = {"ok","ok","ok","ok","ok"};

	public static string[] cLST_POPUP_TITLE_PLEASE_WAIT = {"please wait","espera por favor","espere por favor","patientez","请稍候"};
	public static string[] cLST_POPUP_MSG_CONNECTING_TO_THE_STORE = {"connecting to\nthe store...","ligando-se\nà loja...","ligando-se \nà loja...","connection\nau magasin...","连接至\n商店中..."};

	public static string[] cLST_POPUP_TITLE_FREE_STARS = {"free orbs","estrelas grátis","estrelas grátis","étoiles gratuites","免费的星星"};
	public static string[] cLST_POPUP_MSG_PLEASE_WAIT = {"please wait...","espera por favor","espere por favor","patientez","请稍候"};

	public static string[] cLST_POPUP_TITLE_CONGRATULATIONS = {"Congratulations!","Parabéns","Parabéns","Félicitation !","恭喜！"};
	public static string[] cLST_POPUP_MSG_YOU_EARNED = {"you got", "recebeste", "recebeu", "vous avez gagné", "你得到"};

	public static string[] cLST_POPUP_TITLE_OOPS = {"oops!", "oops!", "oops!", "oops !", "oops!"};
	public static string[] cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER = {"please try\nagain later...", "por favor\ntenta mais\ntarde...", "por favor\ntente mais\ntarde...", "merci de\nréessayer\nplus tard...", "一会儿再\n试试吧..."};

	public static string[] cLST_POPUP_TITLE_ERROR = {"error", "erro", "erro", "erreur", "错误"};
	public static string[] cLST_POPUP_MSG_TRANSACTION_FAILED = {"transaction\nfailed!", "a compra falhou!", "a compra falhou!", "transaction\néchouée !", "交易失败！"};

	public static string[] cLST_POPUP_TITLE_ALERT = {"alert", "alerta", "alerta", "alerte", "警告"};
	public static string[] cLST_POPUP_MSG_TRANSACTIONS_HAVE_BEEN_RESTORED = {"transactions \nrestored!", "as compras foram\nrecuperadas!", "as compras foram\nrecuperadas!", "transaction\nrestaurée !", "交易已恢复"};

	public static string[] cLST_POPUP_TITLE_NOT_ENOUGH_STARS = {"not enough orbs!", "estrelas\ninsuficientes!", "estrelas\ninsuficientes!", "pas assez\nd'étoiles !", "没有足够\n的星星！"};
	public static string[] cLST_POPUP_MSG_COLLECT_SOME_MORE_START_TRY_AGAIN = {"collect some more gems\nand try again!", "apanha mais estrelas\ne tenta novamente!", "pegue mais estrelas\ne tente novamente!", "collectez plus\nd'étoiles et\nréessayez !", "积攒更多的\n星星再试吧！"};

}
