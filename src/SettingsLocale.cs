/*
 * Sets the app's visible text from the device's system language when this component wakes. It
 * fills Text components wired in the Inspector and static strings that other code can read without
 * an instance. Awake picks one language branch, builds the Resources path of that language's
 * sprite sheet, puts matching sprites on the button images, then fills the static table of
 * other-app titles. setLocalizedPrice and GetOtherAppPromoText later branch on the same system
 * language, so their output matches. The static state outlives the component and each Awake
 * overwrites it; with the simple theme on, Awake sets nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SettingsLocale : MonoBehaviour 
{
	/// <summary>
	/// Cached by the instance getter; it stays null until a lookup finds a SettingsLocale in the
	/// loaded scenes.
	/// </summary>
	private static SettingsLocale _instance;
	/// <summary>
	/// Every asset loaded from the language's Resources path, whatever its type; only the Sprite
	/// entries are used here. It stays null until an Awake gets past the simple-theme check.
	/// </summary>
	private object[] localizedSprites;

	public static SettingsLocale instance
	{
		get
		{
			// The scene is searched only while the cache is empty. If no SettingsLocale exists,
			// the getter returns null and searches again on each later call.
			if(_instance == null)
			{
				_instance =  GameObject.FindObjectOfType<SettingsLocale>();
			}
		
			return _instance;
		}
	}

	/// <summary>
	/// Read-only property, but callers get the array itself, not a copy, so changes to its elements
	/// show here too.
	/// </summary>
	public object[] LocalizedSprites
	{
		get
		{
			return localizedSprites;
		}
	}

	/// <summary>
	/// Images whose GameObject names are matched against sprite names in Awake; unassigned slots
	/// stay null and are skipped there. The 29-slot default is used only when the Inspector holds
	/// no serialized array of its own.
	/// </summary>
	public Image[] buttons = new Image[29];
	public Text AskRateText;
	public Text LoadingText;
	public Text LoadingTextBackground;
	public Text SavingText;
	public Text UpdateText;
	public Text noadsText;
	public Text noadsPromoText;
	public Text restoreText;
	/// <summary>
	/// Static strings set by Awake for the chosen language. They keep the last values written, or
	/// stay null when no Awake has got past the simple-theme check.
	/// </summary>
	public static string PushTitle;
	public static string PushText1;
	public static string PushTextNew;
	public static string restorePopupTitle;
	public static string restorePopupSucces;
	public static string restoreFailed;
	public static string LanguageCode;
	public static string ShareTitle;
	public static string ShareMessage;
	public static string AskRateTextWP;
	public static string AskRateTitleWP;
	/// <summary>
	/// Resources-relative path with no extension, built in Awake from a fixed prefix plus a
	/// language suffix; for German it becomes Translate/translatesheet_de.
	/// </summary>
	public static string PathToLocaleFile;
	public Text priceText;
	public Text pricePromoText;
	public Text AskFacebookText;
	//private
	private static Dictionary<string , string> OtherAppTitles = new Dictionary<string , string>();
	/// <summary>
	/// Text that goes before and after the title fragment in promo text. When the first part is
	/// empty, GetOtherAppPromoText puts the title at the start instead.
	/// </summary>
	private static string firstPartOffPromoText;
	private static string lastPartOffPromoText;

	/// <summary>
	/// Runs when the component loads, before any Start, and picks one language branch from
	/// Application.systemLanguage.
	/// </summary>
	void Awake()
	{
		// With the simple theme on, nothing is localized. The statics, sprites and title table
		// keep whatever they held before, and the Inspector texts keep their scene values.
		if(SettingsTheme.IsSimpleTheme == true)
		{
			return;
		}

		// The path is reset to the bare prefix each time, so a repeated Awake does not add a
		// second suffix to the static path.
		PathToLocaleFile = "Translate/translatesheet_";

		// Every branch writes the same fields, so a repeated Awake leaves no value from a previous
		// language behind. Each Text field used here must be assigned in the Inspector, because
		// the branches write to them with no null checks. Any language without its own case,
		// including ChineseSimplified and ChineseTraditional, falls to the English default.
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Dutch:
			PathToLocaleFile += "nl";
			
			LanguageCode = "nl";
			
			AskRateText.text = "Vind je dit een Leuke app?";
			AskRateTextWP = "Vind je dit een leuke app? Help ons met een rating.";
			AskRateTitleWP = string.Empty;
			
			ShareTitle = "Leuke Tekening";
			ShareMessage = "Ook zin om te tekenen? Maak je eigen: ";
			
			LoadingText.text = "Laden";
			LoadingTextBackground.text = "Laden";
			
			SavingText.text = "Opslaan..";
			UpdateText.text = "We hebben deze app volledig opnieuw ontworpen. Ontdek alle nieuwe mogelijkheden! Veel plezier!";
			
			PushTitle = "Meiden Kleurplaten";
			PushText1 = "Zin om je kleurplaat af te maken?"; 
			PushTextNew = "Nieuwe kleurplaten beschikbaar!";

			noadsText.text = "Nooit meer advertenties in deze app?";
			noadsPromoText.text = "Nooit meer advertenties in deze app?";

			restoreText.text = "Al eerder gekocht? ";
			
			restorePopupTitle = "Herstellen aankoop";
			restorePopupSucces = "Gelukt";
			restoreFailed = "Mislukt";

			AskFacebookText.text = "Wil je vrienden mee laten genieten? Deel deze app op Facebook.";
			break;
		case SystemLanguage.German:
			PathToLocaleFile += "de";
			
			LanguageCode = "de";
			
			AskRateText.text = "Nette app?";
			AskRateTextWP = "Nette app? Bitte geben Sie eine Rezension..";
			AskRateTitleWP = string.Empty;
			
			ShareTitle = "Schöne Zeichnung";
			ShareMessage = "Lust zu malen? Erstelle deine eigenen Entwürfe: ";
			
			LoadingText.text = "Wird geladen";
			LoadingTextBackground.text = "Wird geladen";
			
			SavingText.text = "..Speichern..";
			UpdateText.text = "Wir haben diese App neu gestaltet. Entdecke alle neuen Funktionen. Viel Spaß!";
			
			PushTitle = "Malvorlagen für Mädchen";
			PushText1 = "Möchten Sie Ihre Zeichnung fortsetzen?";
			PushTextNew = "Neue Malvorlagen verfügbar!";

			noadsText.text = "Keine Anzeigen in dieser App?";
			noadsPromoText.text = "Keine Anzeigen in dieser App?";
			
			restoreText.text = "Bereits gekauft? ";
			
			restorePopupTitle = "Wiederherstellen kauf";
			
			restorePopupSucces = "Erfolgreich";
			restoreFailed =  "Nicht erfolgreich";

			AskFacebookText.text = "Bitte teilen Sie diese App auf Facebook..";
			break;
		case SystemLanguage.French:
			PathToLocaleFile += "fr";
			LanguageCode = "fr";
			
			AskRateText.text = "Tu aimes cette app?";
			AskRateTextWP = "Tu aimes cette app? S'il vous plait nous donner votre avis..";
			AskRateTitleWP = string.Empty;
			
			ShareTitle = "Joli Dessin";
			ShareMessage = "Tu veux dessiner ? Creer ton dessin: ";
			
			LoadingText.text = "Chargement..";
			LoadingTextBackground.text = "Chargement..";
			
			SavingText.text = "..Enregistrement..";
			UpdateText.text = "Nous avons actualise cette app. Decouvre les nouvelles fonctions. Amuse-toi bien !";
			
			PushTitle = "Peinture pour filles";
			PushText1 = "Vous voulez terminer votre dessin?"; 
			PushTextNew = "Nouveaux dessins disponibles!";

			noadsText.text = "Supprimer les annonces dans cette app?";
			noadsPromoText.text = "Supprimer les annonces dans cette app?";

			restoreText.text = "Deja achete? ";
			restorePopupTitle = "Restaurer des achats";
			restorePopupSucces = "Succes";
			restoreFailed = "Manque";

			AskFacebookText.text = "Partagez cette app sur Facebook..";
			break;
		case SystemLanguage.Portuguese:
			PathToLocaleFile += "pt";
			LanguageCode = "pt";

			AskRateText.text = "Voce gosta deste aplicativo?";
			AskRateTextWP = "Voce gosta deste aplicativo? Por favor, de-nos uma classificacao.";
			AskRateTitleWP = string.Empty;

			ShareTitle = "Desenho bonito";
			ShareMessage = "Também gosta de desenhar? Crie o seu proprio:";

			LoadingText.text = "Carregando..";
			LoadingTextBackground.text = "Carregando..";

			SavingText.text = "..Salvando..";
			UpdateText.text = "O nosso aplicativo foi completamente remodelado. Descubra todas as novas funcionalidades. Divirta-se!";

			PushTitle = "Tinta para meninas";
			PushText1 = "Você quer terminar o seu desenho?"; 
			PushTextNew = "Novas páginas para colorir disponível!";

			noadsText.text = "Remover anuncios nesta aplicativo?";
			noadsPromoText.text = "Remover anuncios nesta aplicativo?";

			restoreText.text = "Ja adquiridos? ";

			restorePopupTitle = "Restaurar Compras";
			restorePopupSucces = "Sucesso";
			restoreFailed = "Falhou";

			AskFacebookText.text = "Compartilhe este app no Facebook..";
			break;
		case SystemLanguage.Spanish:
			PathToLocaleFile += "es";
			LanguageCode = "es";

			AskRateText.text = "¿Te gusta esta app?";
			AskRateTextWP = "¿Te gusta esta app? Por favor dénos una opinión.";
			AskRateTitleWP = string.Empty;
			
			ShareTitle = "Bonito dibujo";
			ShareMessage = "¿Quieres dibujar también? Crea tu propio dibujo: ";
			
			LoadingText.text = "Cargando..";
			LoadingTextBackground.text = "Cargando..";
			
			SavingText.text = "..Guardando..";
			UpdateText.text = "Hemos redisenado por completo esta app. Descubre todas las nuevas posibilidades. ¡Disfruta!";
			
			PushTitle = "Pintura para niñas";
			PushText1 = "Usted quiere terminar su dibujo?";
			PushTextNew = "Nuevas páginas para colorear disponible!";

			noadsText.text = "Evitar los anuncios en esta app?";
			noadsPromoText.text = "Evitar los anuncios en esta app?";
			
			restoreText.text = "Ya comprado? ";

			restorePopupTitle = "Restaurar Compras";
			restorePopupSucces = "Exitoso";
			restoreFailed = "Fracasado";

			AskFacebookText.text = "Compartir esta app en Facebook..";
			break;
		case SystemLanguage.Italian:
			PathToLocaleFile += "it";
			LanguageCode = "it";

			AskRateText.text = "Ti piace questa app? ";
			AskRateTextWP = "Ti piace questa app? Vi preghiamo di darci un voto.";
			AskRateTitleWP = string.Empty;
			
			ShareTitle = "Bel disegno";
			ShareMessage = "Anche a te piace disegnare? Prova anche tu: ";
			
			LoadingText.text = "Caricamento..";
			LoadingTextBackground.text = "Caricamento..";
			
			SavingText.text = "..Salvataggio..";
			UpdateText.text = "Questa app è stata completamente ridisegnata! Scopri tutte le nuove funzionalità! Buon divertimento!";
			
			PushTitle = "Vernice per le ragazze";
			PushText1 = "Vuoi finire il disegno?"; 
			PushTextNew = "Nuove pagine da colorare disponibili!";

			noadsText.text = "Rimuovere gli annunci in questa app?";
			noadsPromoText.text = "Rimuovere gli annunci in questa app?";

			restoreText.text = "Già acquistato? ";
			
			restorePopupTitle = "Ripristinare acquisti";
			restorePopupSucces = "Successo";
			restoreFailed = "Non riuscita";

			AskFacebookText.text = "Condividi questa app su Facebook..";
			break;
		case SystemLanguage.Russian:
			PathToLocaleFile += "ru";
			LanguageCode = "ru";
			
			AskRateText.text = "Понравилось приложение?";
			AskRateTextWP = "Понравилось приложение? Пожалуйста, дайте нам голос.";
			AskRateTitleWP = string.Empty;
			// Only these Russian texts switch to the built-in Arial font; every other Text keeps
			// the font set in the scene.
			AskRateText.font = Resources.GetBuiltinResource(typeof(Font) , "Arial.ttf") as Font;
			
			ShareTitle = "Красивая графика";
			ShareMessage = "Нравится рисунок? Создай свой:  ";
			
			LoadingText.text = "Загрузка…";
			LoadingTextBackground.text = "Загрузка…";
			
			SavingText.text = "Сохранение";
			UpdateText.text = "Мы изменили дизайн. Раскрой новые возможности игры!";
			
			PushTitle = "Краска для девочек";
			PushText1 = "Вы хотите, чтобы закончить свой рисунок?";
			PushTextNew = "Новые раскраски доступны!";

			noadsText.text = "удалить объявления в этом приложении.";
			noadsText.font = Resources.GetBuiltinResource(typeof(Font) , "Arial.ttf") as Font;
			noadsPromoText.text = "удалить объявления в этом приложении.";
			noadsPromoText.font = Resources.GetBuiltinResource(typeof(Font) , "Arial.ttf") as Font;

			restoreText.text = "уже купили? ";
			restoreText.font = Resources.GetBuiltinResource(typeof(Font) , "Arial.ttf") as Font;
			restorePopupTitle = "восстановить покупку";
			restorePopupSucces = "успех";
			restoreFailed = "не удалось";

			// The Russian and Chinese branches keep the English sharing prompt in this Text.
			AskFacebookText.text = "Please share this app on Facebook";
			break;
		case SystemLanguage.Chinese:
			PathToLocaleFile += "cn";
			LanguageCode = "cn";
			
			AskRateText.text = "评价我们?";
			AskRateTextWP = "评价我们? 请给我们一票。";
			AskRateTitleWP = string.Empty;
			// As in the Russian branch, only the texts given a font here change font; the rest
			// keep their scene fonts.
			AskRateText.font = Resources.GetBuiltinResource(typeof(Font) , "Arial.ttf") as Font;
			
			ShareTitle = string.Empty;
			ShareMessage = "也喜欢画画吗？创作你自己的：";
			
			LoadingText.text = "载入中…";
			LoadingTextBackground.text = "载入中…";
			
			SavingText.text = "保存中";
			UpdateText.text = "我们完全重新设计了该app，请体验所有的新功能。祝你玩开心！";
			
			PushTitle = "漆女孩";
			PushText1 = "你要完成你的圖紙？";
			PushTextNew = "新的着色页可用";
			
			noadsText.text = "在此應用程序中刪除廣告?";
			noadsText.font = Resources.GetBuiltinResource(typeof(Font) , "Arial.ttf") as Font;
			noadsPromoText.text = "在此應用程序中刪除廣告?";
			noadsPromoText.font = Resources.GetBuiltinResource(typeof(Font) , "Arial.ttf") as Font;
			
			restoreText.text = "恢復報價";
			restoreText.font = Resources.GetBuiltinResource(typeof(Font) , "Arial.ttf") as Font;
			restorePopupTitle = "恢復報價";
			restorePopupSucces = "成功";
			restoreFailed = "失敗";

			AskFacebookText.text = "Please share this app on Facebook";
			break;
		// Fallback for every language without its own case: English strings and the en sprite
		// sheet.
		default:
			PathToLocaleFile += "en";
			LanguageCode = "en";
			ShareTitle = "Nice Drawing";
			AskRateText.text = "Do you like this app?";
			AskRateTextWP = "Do you like this app? Please give us a rating.";
			AskRateTitleWP = string.Empty;
			
			ShareMessage = "Like to draw too? Create your own: ";
			
			LoadingText.text = "Loading..";
			LoadingTextBackground.text = "Loading..";
			
			SavingText.text = "..Saving..";
			UpdateText.text = " We completely redesigned this app. Discover all the new features. Enjoy it!";
			
			PushTitle = "Coloring Book for girls";
			PushText1 = "Do you want to finish your drawing?";
			PushTextNew = "We added new coloring pages. Enjoy Coloring!";
			noadsText.text = "Remove ads in this app?";
			noadsPromoText.text = "Remove ads in this app?";
			restoreText.text = "Already bought: ";
			restorePopupTitle = "Restore Purchase";
			restorePopupSucces = "Success";
			restoreFailed = "Failed";

			AskFacebookText.text = "Please share this app on Facebook";
			break;
		}

		// Loads every asset under the language's path. For a sliced sprite sheet this usually
		// gives the texture plus one Sprite per slice, which is why the loop below filters by
		// type. With no assets at the path the array is empty and no button changes.
		localizedSprites  = Resources.LoadAll(PathToLocaleFile);

		foreach(Object item in localizedSprites)
		{
			// The exact type check keeps Sprite entries only and skips the texture and any other
			// asset loaded from the same path.
			if(item.GetType() == typeof(Sprite))
			{
				Sprite sprite = item as Sprite;
				
				// Each sprite is checked against every button, so one sprite can update several
				// images that share a GameObject name. If two sprites share a name, the later one
				// in load order is the one that stays.
				foreach(Image img in buttons)
				{
					if(img != null &&  img.gameObject.name == sprite.name)
					{
						img.sprite = sprite;
					}
				}
			}
		}







		// Runs last, so the title table and promo parts use the same language as the texts above.
		LoadOtherAppTitles();
	}

	/// <summary>
	/// Writes the price label for the system language by putting a localized prefix before the
	/// given price string, unchanged. For example, German with "1,99" shows "Preis: 1,99". It does
	/// not depend on Awake having run, and both price Text fields must be assigned.
	/// </summary>
	public void setLocalizedPrice(string price)
	{
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Dutch:
			priceText.text = "Prijs: " + price;
			break;
		case SystemLanguage.German:
			priceText.text = "Preis: " + price;
			break;
		case SystemLanguage.French:
			priceText.text = "Prix: " + price;
			break;
		case SystemLanguage.Portuguese:
			priceText.text = "Preco: " + price;
			break;
		case SystemLanguage.Spanish:
			priceText.text = "Precio: " + price;
			break;
		case SystemLanguage.Italian:
			priceText.text = "Prezzo: " + price;
			break;
		case SystemLanguage.Russian:
			priceText.text = "Цена: " + price;
			break;
		case SystemLanguage.Chinese:
			priceText.text = "價格 " + price;
			break;
		default:
			priceText.text = "Price: " + price;
			break;
				
		}

		// Copied after the switch, so the promo label always shows the same string as the main
		// price label.
		pricePromoText.text = priceText.text;
	}

	/// <summary>
	/// Fills the title table and the two promo-text parts for the system language.
	/// </summary>
	private void LoadOtherAppTitles()
	{
		// Clearing first matters because Dictionary.Add throws on a key that is already present,
		// and the static table keeps its entries from any earlier call.
		OtherAppTitles.Clear();
		// The branches list different packages. The Russian and Chinese cases have no mandala or
		// girls entries, and the Spanish, French and Italian cases have no girls entries. Packages
		// missing from a branch fall to the generic text in GetOtherAppPromoText.
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Dutch:

			firstPartOffPromoText = "Onze gratis";
			lastPartOffPromoText = "kleurplaten app.";

			OtherAppTitles.Add( "com.coloring.horse" ,"paarden");
			OtherAppTitles.Add( "com.color.cars" ,"auto");
			OtherAppTitles.Add( "com.coloring.kids" ,"kinder");
			OtherAppTitles.Add( "com.coloring.girls" ,"meiden");
			OtherAppTitles.Add( "com.coloring.girlsfree" ,"meiden");
			OtherAppTitles.Add( "com.kids.club" ,"dieren");

			OtherAppTitles.Add( "com.coloring.dinosaur" ,"Dino");
			OtherAppTitles.Add( "com.coloring.fishdolphins" ,"dolfijnen");
			OtherAppTitles.Add( "com.coloring.football" ,"voetbal");
			OtherAppTitles.Add( "com.coloring.halloween" ,"Halloween");
			OtherAppTitles.Add( "com.coloring.mermaids" ,"zeemeerminnen");
			OtherAppTitles.Add( "com.coloring.planes" ,"vliegtuigen");
			OtherAppTitles.Add( "com.princess.coloring" ,"prinsessen");
			OtherAppTitles.Add( "com.coloring.trains" ,"treinen");
			OtherAppTitles.Add( "com.coloring.love" ,"Valentijn");
			
			OtherAppTitles.Add( "com.colortime.mandala" ,"Mandala");
			OtherAppTitles.Add( "com.colortime.animalmandala" ,"Dieren Mandala");
			OtherAppTitles.Add( "com.colortime.flowermandala" ,"Bloemen Mandala");
			break;
		case SystemLanguage.German:
			
			firstPartOffPromoText = "Unseren freien";
			lastPartOffPromoText = "zeichen app.";
			
			OtherAppTitles.Add( "com.coloring.horse" ,"Pferde");
			OtherAppTitles.Add( "com.color.cars" ,"Auto");
			OtherAppTitles.Add( "com.kids.club" ,"Tieren");
			OtherAppTitles.Add( "com.coloring.kids" ,"Kinder");
			OtherAppTitles.Add( "com.coloring.girls" ,"Mädchen");
			OtherAppTitles.Add( "com.coloring.girlsfree" ,"Mädchen");


			OtherAppTitles.Add( "com.coloring.dinosaur" ,"Dino");
			OtherAppTitles.Add( "com.coloring.fishdolphins" ,"Delfine");
			OtherAppTitles.Add( "com.coloring.football" ,"Fußball");
			OtherAppTitles.Add( "com.coloring.halloween" ,"Halloween");
			OtherAppTitles.Add( "com.coloring.mermaids" ,"Meerjungfrauen");
			OtherAppTitles.Add( "com.coloring.planes" ,"Flugzeuge");
			OtherAppTitles.Add( "com.princess.coloring" ,"Prinzessin");
			OtherAppTitles.Add( "com.coloring.trains" ,"Züge");
			OtherAppTitles.Add( "com.coloring.love" ,"Liebe");

			OtherAppTitles.Add( "com.colortime.mandala" ,"Mandala");
			OtherAppTitles.Add( "com.colortime.animalmandala" ,"Tiere Mandala");
			OtherAppTitles.Add( "com.colortime.flowermandala" ,"Blumen Mandala");
			break;
		case SystemLanguage.Portuguese:
			
			firstPartOffPromoText = "Nosso ";
			lastPartOffPromoText = "livro de colorir livre.";
			
			OtherAppTitles.Add( "com.coloring.horse" ,"Cavalos");
			OtherAppTitles.Add( "com.color.cars" ,"Carros");
			OtherAppTitles.Add( "com.kids.club" ,"Animais");
			OtherAppTitles.Add( "com.coloring.girls" , "meninas");
			OtherAppTitles.Add( "com.coloring.girlsfree" , "meninas");
			
			OtherAppTitles.Add( "com.coloring.dinosaur" ,"Dinossauro");
			OtherAppTitles.Add( "com.coloring.fishdolphins" ,"Golfinhos");
			OtherAppTitles.Add( "com.coloring.football" ,"Futebol");
			OtherAppTitles.Add( "com.coloring.halloween" ,"Halloween");
			OtherAppTitles.Add( "com.coloring.mermaids" ,"Sereias");
			OtherAppTitles.Add( "com.coloring.planes" ,"Aviões");
			OtherAppTitles.Add( "com.princess.coloring" ,"Princesa");
			OtherAppTitles.Add( "com.coloring.trains" ,"Trens");
			OtherAppTitles.Add( "com.coloring.love" ,"Namorados");
			
			OtherAppTitles.Add( "com.colortime.mandala" ,"Mandala");
			OtherAppTitles.Add( "com.colortime.animalmandala" ,"Animais Mandala");
			OtherAppTitles.Add( "com.colortime.flowermandala" ,"Floral Mandala");
			break;
		// With an empty first part, GetOtherAppPromoText begins with the title. For the horse
		// package the result is "Caballos:" + " " + "Nuestra app para colorear gratis.", which
		// gives "Caballos: Nuestra app para colorear gratis."
		case SystemLanguage.Spanish:
			
			firstPartOffPromoText = "";
			lastPartOffPromoText = "Nuestra app para colorear gratis.";
			
			OtherAppTitles.Add( "com.coloring.horse" ,"Caballos:");
			OtherAppTitles.Add( "com.color.cars" ,"Carros:");
			OtherAppTitles.Add( "com.kids.club" ,"Animales:");
			OtherAppTitles.Add( "com.coloring.dinosaur" ,"Dinosaurios:");
			OtherAppTitles.Add( "com.coloring.fishdolphins" ,"Delfines:");
			OtherAppTitles.Add( "com.coloring.football" ,"Fútbol:");
			OtherAppTitles.Add( "com.coloring.halloween" ,"Halloween:");
			OtherAppTitles.Add( "com.coloring.mermaids" ,"Sirenas:");
			OtherAppTitles.Add( "com.coloring.planes" ,"Aviones:");
			OtherAppTitles.Add( "com.princess.coloring" ,"Princesa:");
			OtherAppTitles.Add( "com.coloring.trains" ,"Trenes:");
			OtherAppTitles.Add( "com.coloring.love" ,"Valentín:");
			
			OtherAppTitles.Add( "com.colortime.mandala" ,"Mandala:");
			OtherAppTitles.Add( "com.colortime.animalmandala" ,"Animales Mandala:");
			OtherAppTitles.Add( "com.colortime.flowermandala" ,"Flores Mandala:");
			break;
		case SystemLanguage.French:
			
			firstPartOffPromoText = "";
			lastPartOffPromoText = "Notre jeu de coloriage gratuit.";
			
			OtherAppTitles.Add( "com.coloring.horse" ,"Chevaux:");
			OtherAppTitles.Add( "com.color.cars" ,"Voitures:");
			OtherAppTitles.Add( "com.kids.club" ,"Animaux:");
			OtherAppTitles.Add( "com.coloring.dinosaur" ,"Dinosaures:");
			OtherAppTitles.Add( "com.coloring.fishdolphins" ,"Dauphins:");
			OtherAppTitles.Add( "com.coloring.football" ,"Football:");
			OtherAppTitles.Add( "com.coloring.halloween" ,"Halloween:");
			OtherAppTitles.Add( "com.coloring.mermaids" ,"Sirènes:");
			OtherAppTitles.Add( "com.coloring.planes" ,"Avions:");
			OtherAppTitles.Add( "com.princess.coloring" ,"Princesse:");
			OtherAppTitles.Add( "com.coloring.trains" ,"Trains:");
			OtherAppTitles.Add( "com.coloring.love" ,"Valentin:");

			OtherAppTitles.Add( "com.colortime.mandala" ,"Mandala:");
			OtherAppTitles.Add( "com.colortime.animalmandala" ,"Animaux Mandala:");
			OtherAppTitles.Add( "com.colortime.flowermandala" ,"Fleurs Mandala:");
			break;
		case SystemLanguage.Italian:
			
			firstPartOffPromoText = "";
			lastPartOffPromoText = "Nostro gioco da colorare gratis.";
			
			OtherAppTitles.Add( "com.coloring.horse" ,"Cavalli:");
			OtherAppTitles.Add( "com.color.cars" ,"Automobili:");
			OtherAppTitles.Add( "com.kids.club" ,"Animali:");
			OtherAppTitles.Add( "com.coloring.dinosaur" ,"Dinosauri:");
			OtherAppTitles.Add( "com.coloring.fishdolphins" ,"Delfini:");
			OtherAppTitles.Add( "com.coloring.football" ,"Calcio:");
			OtherAppTitles.Add( "com.coloring.halloween" ,"Halloween:");
			OtherAppTitles.Add( "com.coloring.mermaids" ,"Sirene:");
			OtherAppTitles.Add( "com.coloring.planes" ,"Aeroplani:");
			OtherAppTitles.Add( "com.princess.coloring" ,"Principessa:");
			OtherAppTitles.Add( "com.coloring.trains" ,"Treni:");
			OtherAppTitles.Add( "com.coloring.love" ,"Amore:");
			
			OtherAppTitles.Add( "com.colortime.mandala" ,"Mandala: ");
			OtherAppTitles.Add( "com.colortime.animalmandala" ,"Animali Mandala:");
			OtherAppTitles.Add( "com.colortime.flowermandala" ,"Fiori Mandala:");
			break;

		case SystemLanguage.Russian:
			
			// string.Empty equals the empty literal, so this case also takes the title-first form
			// in GetOtherAppPromoText.
			firstPartOffPromoText = string.Empty ;
			lastPartOffPromoText = "Наш бесплатный окраска приложение." ;
			
			OtherAppTitles.Add( "com.coloring.horse" ,"Лошади: ");
			OtherAppTitles.Add( "com.color.cars" ,"автомобилей: ");
			OtherAppTitles.Add( "com.kids.club" ,"животные:");
			OtherAppTitles.Add( "com.coloring.dinosaur" ,"Динозавры:");
			OtherAppTitles.Add( "com.coloring.fishdolphins" ,"дельфины:");
			OtherAppTitles.Add( "com.coloring.football" ,"футбол:");
			OtherAppTitles.Add( "com.coloring.halloween" ,"Хэллоуин:");
			OtherAppTitles.Add( "com.coloring.mermaids" ,"Русалки:");
			OtherAppTitles.Add( "com.coloring.planes" ,"Самолеты:");
			OtherAppTitles.Add( "com.princess.coloring" ,"Принцессы:");
			OtherAppTitles.Add( "com.coloring.trains" ,"Поезда:");
			OtherAppTitles.Add( "com.coloring.love" ,"Люблю:");
			break;
		case SystemLanguage.Chinese:
			
			firstPartOffPromoText = string.Empty ;
			lastPartOffPromoText = "我们的免费着色应用程序。" ;

			OtherAppTitles.Add( "com.coloring.horse" ,"马 -");
			OtherAppTitles.Add( "com.color.cars" ,"汽车 -");
			OtherAppTitles.Add( "com.kids.club" ,"动物:");
			OtherAppTitles.Add( "com.coloring.dinosaur" ,"恐龙 -");
			OtherAppTitles.Add( "com.coloring.fishdolphins" ,"海豚 -");
			OtherAppTitles.Add( "com.coloring.football" ,"足球 -");
			OtherAppTitles.Add( "com.coloring.halloween" ,"万圣节 -:");
			OtherAppTitles.Add( "com.coloring.mermaids" ,"美人鱼 -");
			OtherAppTitles.Add( "com.coloring.planes" ,"飞机 -");
			OtherAppTitles.Add( "com.princess.coloring" ,"公主 -");
			OtherAppTitles.Add( "com.coloring.trains" ,"火车 -");
			OtherAppTitles.Add( "com.coloring.love" ,"喜欢 -");


			break;
		default:

			// For the horse package, the default form joins "Our free", "horses" and "coloring
			// game." with single spaces: "Our free horses coloring game."
			firstPartOffPromoText = "Our free";
			lastPartOffPromoText = "coloring game.";
			
			OtherAppTitles.Add( "com.coloring.horse" ,"horses");
			OtherAppTitles.Add( "com.color.cars" ,"cars");
			OtherAppTitles.Add( "com.coloring.girls" ,"girls");
			OtherAppTitles.Add( "com.coloring.girlsfree" ,"girls");
			OtherAppTitles.Add( "com.kids.club" ,"animal");
			OtherAppTitles.Add( "com.coloring.dinosaur" ,"dinosaur");
			OtherAppTitles.Add( "com.coloring.fishdolphins" ,"dolphin");
			OtherAppTitles.Add( "com.coloring.football" ,"soccer"); 
			OtherAppTitles.Add( "com.coloring.halloween" ,"halloween");
			OtherAppTitles.Add( "com.coloring.mermaids" ,"mermaids"); 
			OtherAppTitles.Add( "com.coloring.planes" ,"planes");
			OtherAppTitles.Add( "com.princess.coloring" ,"princess");
			OtherAppTitles.Add( "com.coloring.trains" ,"trains");
			OtherAppTitles.Add( "com.coloring.love" ,"Valentines");

			OtherAppTitles.Add( "com.colortime.mandala" ,"Mandala");
			OtherAppTitles.Add( "com.colortime.animalmandala" ,"Animal Mandala:");
			OtherAppTitles.Add( "com.colortime.flowermandala" ,"Flower Mandala:");
			break;
		}
	}

	/// <summary>
	/// Builds a one-line promo sentence for another app from its package name, using the parts set
	/// by LoadOtherAppTitles. The result follows whichever language the last Awake loaded.
	/// </summary>
	public static string GetOtherAppPromoText( string packageName)
	{
		// For a known package the title sits between the two parts, or leads when the first part
		// is empty. Dutch example for the horse package: "Onze gratis" + " " + "paarden" + " " +
		// "kleurplaten app." gives "Onze gratis paarden kleurplaten app."
		if( OtherAppTitles.ContainsKey(packageName) == true)
		{
			if(firstPartOffPromoText == string.Empty)
			{
				return OtherAppTitles[packageName] + " " + lastPartOffPromoText;
			}

			return firstPartOffPromoText +  " "  + OtherAppTitles[packageName] + " " + lastPartOffPromoText;
		}
		else
		{
			// For an unknown package, or an empty table after an early Awake, the title is left
			// out and only the two parts are joined with spaces.
			string firstPart = firstPartOffPromoText;

			if(firstPart != string.Empty)
			{
				firstPart += " ";
			}

			return firstPart +  " " + lastPartOffPromoText;
		}
	}
}
