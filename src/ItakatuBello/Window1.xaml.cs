/*
 * Runs a verb-conjugation quiz whose data sits in a workbook opened through Excel automation. Row
 * 1 holds infinitives from column 3 onward, column 2 holds conjugation names (column 1 is used for
 * the Japanese list), and the cell at a verb's column and a conjugation's row holds the answer.
 * The constructor checks date and licence values in the registry, opens the workbook and builds
 * row lookup tables from column 2. The tab list views mirror static per-person tense flags, which
 * Question_G turns into a row mask through CheckToRow before it draws a random row and column. A
 * separate path downloads conjugation pages asynchronously into .htm files, which HTMLAnalize
 * parses into per-person arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using System.Net;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using System.ComponentModel;
using System.Security.Cryptography;
using CheckBox = System.Windows.Controls.CheckBox;
using ListBox = System.Windows.Controls.ListBox;
using TextBox = System.Windows.Controls.TextBox;

namespace ItakatuBello
{
	/// <summary>
	/// Window1.xaml の相互作用ロジック
	/// </summary>
	public partial class Window1 : System.Windows.Window 
	{
		
		/// <summary>
		/// These four values are the button, icon, default result and options passed to every
		/// MessageBox.Show call in the window, so each dialog looks the same.
		/// </summary>
		MessageBoxButton mbB = System.Windows.MessageBoxButton.OK;
		MessageBoxImage mbI = System.Windows.MessageBoxImage.Asterisk;
		MessageBoxResult mbR = System.Windows.MessageBoxResult.OK;
		MessageBoxOptions mbO = System.Windows.MessageBoxOptions.DefaultDesktopOnly;
		
		/// <summary>
		/// Becomes false only when the constructor accepts a key that is a multiple of 2777. While
		/// false, the help window disables its licence button and shows the valid-licence text.
		/// </summary>
		bool button_Licence_IsEnable = true;

		/// <summary>
		/// Collects the bytes of one web response across ReadCallback calls. It is disposed and
		/// replaced after each page is written, so each saved file holds a single response.
		/// </summary>
		private static MemoryStream requestData = new MemoryStream();
		/// <summary>
		/// Besides being the start of the quiz range, during downloads this is the index of the
		/// word being fetched and the number in the saved file name. WriteFile and a failed
		/// response both advance it.
		/// </summary>
		private static int NumberFrom = 0;    //出題範囲の開始番号
		private static int NumberTo = 0;    //出題範囲の終了番号
		/// <summary>
		/// Column of the verb asked last. The conjugation lists read their answers from it, and the
		/// default of 3 is the first infinitive column.
		/// </summary>
		private static int Question_NumX = 3;    //問題の活用の列番号

		/// <summary>
		/// Receive buffer shared by every ReadCallback. The download loop waits on SearchEnd_Flag
		/// so that only one response uses it at a time.
		/// </summary>
		private static byte[] bufferData = new byte[1024];
		/// <summary>
		/// HTMLAnalize first stores a file path here and then replaces it with the file's contents.
		/// OpenDocument_Tango fills it for toArray.
		/// </summary>
		private static string readText;
		/// <summary>
		/// Answer to the current question, read from the answer cell and shown when the answer
		/// button is pressed.
		/// </summary>
		private static string ReadConj;

		/// <summary>
		/// Set by HTMLAnalize from the page: the trimmed auxiliary word and the infinitive text,
		/// which may carry a warning prefix.
		/// </summary>
		private static string Ausiliare;
		private static string Infinito;
		
		/// <summary>
		/// Path_Current is filled with the exe folder in the constructor. ExcelAutomation_G_Init
		/// tries it before the fixed folder.
		/// </summary>
		private string Path_Current = "";
		private string Path_Italiano = "C:\\ItakatuBello\\";
		private string ItalianoXlsx = "ItakatuBello.xlsx";
		private string ItalianoXls = "ItakatuBello.xls";

		/// <summary>
		/// Downloaded pages are saved in this folder as the stem plus the word number plus ".htm",
		/// and HTMLAnalize reads them back from the same place.
		/// </summary>
		private static string pstrSaveFileDirName = "C:\\Users\\demo\\Desktop\\era\\";
		private static string pstrGetFileName = "conjugate";

		private static HttpWebRequest webreq;
		private static Stream st;
		private static FileStream srmSaveFile;

		/// <summary>
		/// Alternation of the three quoted class values that mark a conjugated form in a downloaded
		/// page. Every HTMLAnalize pattern embeds it, and its match becomes the Prop groups.
		/// </summary>
		private static string property = "\"normal\"|\"irregular\"|\"orto\"";

		/// <summary>
		/// Infinitives read from row 1, where index 0 is column 3. The From/To combo boxes and
		/// textBox_MaxParola_TextChanged draw their items from it.
		/// </summary>
		private static object[] InfinitoRow_s;
		
		public static Hashtable ItoJ = new Hashtable();  // 英和辞書
		
		/// <summary>
		/// Keys are the non-blank column-2 names other than "x". The value is the sheet row minus
		/// 2, so a name in row 18 maps to 16. CheckToRow and Question_G index bConj with these
		/// values.
		/// </summary>
		public static Hashtable Inf = new Hashtable(); //不定詞⇔行番号対応表  →　Inf["Andare"]=16
		/// <summary>
		/// Unlike Inf, this table gets an entry for every row from 2 to 111, including blank and
		/// "x" rows, so its Count is 110. Index plus 2 gives the sheet row.
		/// </summary>
		public static Hashtable InfRev = new Hashtable(); //行番号⇔不定詞対応表  →  InfRev[16]="Andare"
		
		/// <summary>
		/// toArray fills both arrays in step, counting only matching lines. ReadDIC later replaces
		/// DicI with the raw file lines, so its length then equals the file's line count.
		/// </summary>
		public static string[] DicN = new string[8000];   //辞書曖昧読みの単語配列
		public static string[] DicI = new string[8000];   //辞書正確読みの単語配列

		/// <summary>
		/// Same four slots as one tense column of Io: first class, first form, second class, second
		/// form. An unmatched second form leaves both of its slots empty.
		/// </summary>
		public static string[] ParticipioPresente = new string[4];
		public static string[] Gerundio = new string[4];
		public static string[] ParticipioPassato = new string[4];
		//Io,Tu,Lui,Noi,Voi,Loroは、[属性1,語1,属性2,語2]×時制の配列
		public static string[,] Io = new string[4, 15];
		public static string[,] Tu = new string[4, 15];
		public static string[,] Lui = new string[4, 15];
		public static string[,] Noi = new string[4, 15];
		public static string[,] Voi = new string[4, 15];
		public static string[,] Loro = new string[4, 15];

		/// <summary>
		/// bConj has ROWMAX entries indexed by row minus 2, and ExcelAutomation_ConjToNum searches
		/// column 2 down to row ROWMAX.
		/// </summary>
		private static int ROWMAX = 120;    //ROWMAX*COLUMNMAXはExcelのシート領域に合わせる必要がある。
		/// <summary>
		/// Starts as the search width of ExcelAutomation_Find_G. WordNumFrom_comboBox_Loaded resets
		/// it to the number of filled infinitive cells plus one: with 40 infinitives it becomes 41,
		/// and the word-count box then accepts 1 to 40.
		/// </summary>
		private static int COLUMNMAX = 250;

		public static bool bJaponese = true;
		/// <summary>
		/// One flag per row (row minus 2). Only rows whose flag is true can be drawn as questions,
		/// and CheckToRow rebuilds the whole array from the per-person flags.
		/// </summary>
		public static bool[] bConj = new bool[ROWMAX];
		/// <summary>
		/// Index i follows ConjBase, and each array holds one person. The Loaded and LostFocus
		/// handlers of the four tabs copy these flags to and from the list rows in blocks of 4, 4,
		/// 4 and 3.
		/// </summary>
		public static bool[] bIo = new bool[15];
		public static bool[] bTu = new bool[15];
		public static bool[] bLui = new bool[15];
		public static bool[] bNoi = new bool[15];
		public static bool[] bVoi = new bool[15];
		public static bool[] bLoro = new bool[15];
		/// <summary>
		/// True right after a question is drawn. The first answer press then only reveals the
		/// answer, and a later press draws a new question and shows its answer at once.
		/// </summary>
		private static bool bNewAnswer = true;

		private static int WriteFile_bufferSize = 1000;
		private static byte[] WriteFile_buffer = new byte[WriteFile_bufferSize];

		/// <summary>
		/// True while no download is pending. The download loop sets it false after each request,
		/// and WriteFile or a failed response sets it back to true.
		/// </summary>
		private static bool SearchEnd_Flag = true;
		private static bool FirstLoad_Flag = true;

		/// <summary>
		/// States of the four checkboxes for rows that have no person. Question_G reads them from
		/// the boxes and CheckToRow copies them into bConj.
		/// </summary>
		private static bool bParticipio_presente;
		private static bool bGerundio;
		private static bool bParticipio_passato;
		private static bool bAusiliare;

		//活用名一覧
		private static string[] ConjBase = new string[]
		{
			"Indicativo Presente",
			"Indicativo Imperfetto",
			"Passato remoto",
			"Futuro",
			"Passato prossimo",
			"Trapassato prossimo",
			"Trapassato remoto",
			"Futuro anteriore",
			"Congiuntivo Presente",
			"Congiuntivo Imperfetto",
			"Congiuntivo Passato prossimo",
			"Congiuntivo Trapassato prossimo",
			"Condizionale Presente",
			"Condizionale Passato",
			"Imperativo"
		};
		/// <summary>
		/// Aligned by index with ConjBase. The name translation walks both arrays from the end, so
		/// longer names are replaced before the shorter names they contain.
		/// </summary>
		private static string[] ConjBaseJ = new string[]
		{
			"直説法現在",
			"直説法半過去",
			"直説法遠過去",
			"直説法未来",
			"直説法近過去",
			"直説法大過去",
			"直説法先立過去",
			"直説法前未来",
			"接続法現在",
			"接続法半過去",
			"接続法過去",
			"接続法大過去",
			"条件法現在",
			"条件法過去",
			"命令法"
		};
		/// <summary>
		/// Names of the rows that have no person form. They are also Inf keys, so each must appear
		/// exactly like this in column 2.
		/// </summary>
		private static string[] ConjBase0 = new string[]
		{
			"Participio presente",
			"Gerundio",
			"Participio passato",
			"Ausiliare"
		};
		/// <summary>
		/// Japanese labels aligned by index with ConjBase0, used only when names are translated.
		/// </summary>
		private static string[] ConjBase0J = new string[]
		{
			"現在分詞",
			"ジェルンディオ",
			"過去分詞",
			"助動詞"
		};


		/// <summary>
		/// Passed for the optional parameters of Workbook.Close.
		/// </summary>
		private object oMissing_G = System.Reflection.Missing.Value;						// 省略値に

		// Excel2007準拠ファイル（拡張子.xlsx）を開く場合
		private Microsoft.Office.Interop.Excel.Application excelApp_G;  //MicroSoftExcelに使用するクラスの定義
		/// <summary>
		/// Workbook state opened once by ExcelAutomation_G_Init and used by every _G accessor for
		/// the life of the window. Window1_Closed closes it.
		/// </summary>
		private string workbookPath_G;
		private Microsoft.Office.Interop.Excel.Workbook excelWorkbook_G; //ワークブックのオブジェクトを取得する
		private Microsoft.Office.Interop.Excel.Sheets excelSheets_G; //ワークシートオブジェクトを取得する
		private string currentSheet_G;
		private Microsoft.Office.Interop.Excel.Worksheet excelWorksheet_G; //ワークシートのオブジェクトを作成する
		private Microsoft.Office.Interop.Excel.Range rng_G; //Rangeオブジェクトを取得する

		/// <summary>
		/// Major Excel version from ExcelVer, where 0 means Excel could not be found or started.
		/// </summary>
		private int ExcelVersionNumber;
		/// <summary>
		/// True for version 12 and later. It selects the .xlsx file and lifts the 255-column cap in
		/// preparation.
		/// </summary>
		private bool ExcelVersion12_Flag = true;

		public Window1()
		{
			// The trailing separator lets workbook file names be appended directly.
			Path_Current = GetExeAppPath() + "\\";

			// Stays MaxValue when no date entry exists yet. With that value the trial test never
			// expires, and the multiple-of-2777 branch treats the key as incomplete and exits.
			DateTime fd = DateTime.MaxValue;
			
			string encriptedTimeAPPDATA = "";
			string encriptedLicenseAPPDATA = "";
			// The fixed seed goes through Rand, which gives the same number every run, so the same
			// password, key and IV decrypt the values stored on earlier runs.
			string SeedTime = "845013987";
			SeedTime = Rand(int.Parse(SeedTime)).ToString();

			byte[] key;
			byte[] iv;
			// Both registry values below are decrypted with this one key and IV pair.
			msAES.GenerateKeyFromPassword(SeedTime, 128, out key, 128, out iv);
			
			if (Regist.IsTimeExists())
			{
				// The stored text is parsed as a GUID and rewritten as 32 hex digits so it can be
				// turned into bytes. The first 8 decrypted bytes are read as UTF-8 text in year,
				// month, day order: digits 0-3, 4-5 and 6-7.
				encriptedTimeAPPDATA = Regist.GetRegist("APPDATA", "GUD");
				Guid hexStrGuid = new Guid(encriptedTimeAPPDATA);
				var hex = msAES.FromHexString(hexStrGuid.ToString("N"));
				string ddf = Encoding.GetEncoding("utf-8").GetString(msAES.Decrypt(key, iv, hex), 0, 8);
				
				fd = new DateTime(int.Parse(ddf.Substring(0,4)), int.Parse(ddf.Substring(4,2)), int.Parse(ddf.Substring(6,2)));
			}
			else
			{
				// On the first run the value from GetGUIDFromDate is stored without hyphens. The
				// Guid constructor above accepts that form, and the next start decodes it in that
				// branch.
				Guid hexStrGuid = msAES.GetGUIDFromDate(key, iv);
				Regist.SetRegist("APPDATA", "GUD", hexStrGuid.ToString().Replace("-", ""));
			}

			if (Regist.IsLicenceExists())
			{
				encriptedLicenseAPPDATA = Regist.GetRegist("APPDATA", "GUL");
				Guid hexStrGuid = new Guid(encriptedLicenseAPPDATA);
				var hex = msAES.FromHexString(hexStrGuid.ToString("N"));
				// Same decryption as the date, but here the first 8 bytes are decoded as Shift-JIS
				// and parsed as a number.
				string dd = Encoding.GetEncoding("sjis").GetString(msAES.Decrypt(key, iv, hex), 0, 8);
				int i;
				
				// Text that is not a number parses to 0, the same as a stored 0, and both are
				// rejected.
				int retT = int.TryParse(dd, out i) ? i : 0;
				if (retT == 0)
				{
					MessageBox.Show("不正なライセンスキーです。インストールし直してください。\nInvalid License Key. Please reinstall.", " ", mbB, mbI, mbR, mbO);
					Environment.Exit(0);
				}
				else if (retT==9777773)    //試用版
				{
					// The trial runs for 31 days counted from the stored date fd. After that the
					// help window is shown so a key can be entered, and the process ends either
					// way.
					if (DateTime.Today.Subtract(fd) > TimeSpan.FromDays(31))
					{
						MessageBox.Show("試用期間が過ぎました。ご使用いただきありがとうございました。\n正規ライセンスキーを入力ください。\nThe trial period has passed. \nThank you for using ItakatuBello.\n Please input License Key", " ", mbB, mbI, mbR, mbO);

						WindowHelp wh = new WindowHelp();
						if (!button_Licence_IsEnable)
						{
							wh.textBlock_ValidLicence.Visibility = Visibility.Visible;
							wh.button_Licence.IsEnabled = false;
						}
						else
						{
							wh.textBlock_ValidLicence.Visibility = Visibility.Hidden;
							wh.button_Licence.IsEnabled = true;
						}
						
						wh.ShowDialog();
						
						MessageBox.Show("もう一度起動してください。\nPlease restart ItakatuBello", " ", mbB, mbI, mbR, mbO);
						Environment.Exit(0);
					}
				}
				else if (retT % 2777 == 0)
				{
					if (fd > DateTime.Today)
					{
						MessageBox.Show("正規ライセンスキーですが、不完全なインストールです。\n再起動してからヘルプメニューにて再度ライセンスキーを入力ください。", " ", mbB, mbI, mbR, mbO);
						Environment.Exit(0);
					}
					button_Licence_IsEnable = false;
				}
			}
			else
			{
				// When no licence entry exists, a fixed value is stored. The next start decodes it
				// through the branch above.
				string licenceGUID = "87EFC51B-27CB-AEC2-3AB2-970D2C6CE490";
				Guid hexStrGuid = new Guid(licenceGUID);
				Regist.SetRegist("APPDATA", "GUL", hexStrGuid.ToString());
			}

			try
			{
				// The order matters. ExcelAutomation_G_Init needs ExcelVersionNumber, and InfInit
				// reads the opened sheet. bInit runs before InitializeComponent so the flags are
				// set before any control event reads them.
				ExcelVersionNumber = ExcelVer();
				if (ExcelVersionNumber == 0)
				{
					MessageBox.Show("エクセルがインストールされていません。\nMicrosoft Excel is not installed.", " ", mbB, mbI, mbR, mbO);
					Environment.Exit(0);
				}
				ExcelAutomation_G_Init();	//Excelの初期化
				InfInit();
				bInit();
				InitializeComponent();
			}
			catch
			{
				MessageBox.Show("起動できません。Unable to start ItakatuBello.", " ", mbB, mbI, mbR, mbO);
				Environment.Exit(0);
			}
		}



		private void bInit()	//初期表示時に直・接・命法のチェックボックスを　（直現・接現・直半・接半・命・の　を）チェック状態にする。
		{
			for (int i = 0; i < ConjBase.Length; ++i)
			{
				// Indices 0-3, 8-9, 12 and 14 start checked for every person. For example, index 4
				// (Passato prossimo) starts off.
				if (0 <= i && i <= 3 || 8 <= i && i <= 9 || i == 12 || i == 14) //現在,半過去,遠過去,未来, 接続法現在、接続法半過去、条件法現在、命令法
				{
					bIo[i] = true;
					bTu[i] = true;
					bLui[i] = true;
					bNoi[i] = true;
					bVoi[i] = true;
					bLoro[i] = true;
				}
				else											//それ以外はチェックオフ
				{
					bIo[i] = false;
					bTu[i] = false;
					bLui[i] = false;
					bNoi[i] = false;
					bVoi[i] = false;
					bLoro[i] = false;
				}
			}
			bParticipio_presente = true;
			bGerundio = true;
			bParticipio_passato = true;
			bAusiliare = true;
		}
		// TabContのキー押下イベント
		private void TabCont_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			switch (e.Key)
			{
				case Key.Z:
					break;
				case Key.LeftShift:

					break;
				case Key.RightShift:

					break;
				case Key.LeftCtrl:

					break;
			}
		}

		// TabContのキー解放イベント
		private void TabCont_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
		{
			switch (e.Key)
			{
				case Key.Z: // Zキー反応
					break;

				case Key.LeftShift:
					break;
				case Key.RightShift:

					break;
				case Key.LeftCtrl:

					break;
			}
		}
		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
			// Opening on the first tab runs the Indicativo1 Loaded handler, which fills that list
			// from the flags.
			TabCont.SelectedIndex = 0;
		}


		// SelectionChanged時に選択行のチェック状態を反転する関数
		private void TabCont_SelectionChanged(object sender, System.Windows.RoutedEventArgs e)
		{
			// SelectionChanged bubbles up from the list view inside a tab, and e.Source tells
			// which list fired. Other sources, such as the TabControl itself, fail the cast and
			// are ignored.
			var myListView = e.Source as System.Windows.Controls.ListView;
			if (myListView != null)
			{
				DataPr myData = (DataPr)myListView.SelectedItem;
				myDataPr myList = (myDataPr)myListView.ItemsSource;
				System.ComponentModel.ICollectionView myListViewV = System.Windows.Data.CollectionViewSource.GetDefaultView(myList);

				if (myData != null)
				{
					// The io flag is toggled only where RmN01 allows it. Imperativo_Loaded clears
					// RmN01 on the imperative row, so io there stays off.
					if (myData.RmN01)
					{
						myData.RmC01 = !myData.RmC01;
					}
					myData.RmC02 = !myData.RmC02;
					myData.RmC03 = !myData.RmC03;
					myData.RmC04 = !myData.RmC04;
					myData.RmC05 = !myData.RmC05;
					myData.RmC06 = !myData.RmC06;

					// Refresh makes the view re-read the changed items so the checkboxes show the
					// new values.
					myListViewV.Refresh();
				}
			}

		}

		//TabCont上でのクリック挙動（ヘッダークリック）を定義する関数
		private void TabCont_HeaderClickedHandler(object sender, RoutedEventArgs e)
		{
			GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
			// Works on the list view of whichever tab is showing, through SelectedContent, so one
			// handler serves every tab.
			myDataPr myList = (myDataPr)((System.Windows.Controls.ListView)TabCont.SelectedContent).ItemsSource;
			System.ComponentModel.ICollectionView myListViewV = System.Windows.Data.CollectionViewSource.GetDefaultView(myList);
			
			if (headerClicked != null)
			{
				string headerText = headerClicked.Column.Header.ToString();


				int i = 0;
				// The view's current position walks each row in turn until it passes the last one.
				myListViewV.MoveCurrentToPosition(i);

				while (!myListViewV.IsCurrentAfterLast)
				{
					DataPr myData = (DataPr)myListViewV.CurrentItem;
					
					switch (headerText)
					{
						// The "(±)" header toggles every person in every row. Each person header
						// toggles only its own column, and io still respects RmN01.
						case "(±)":
							if (myData.RmN01)
							{
								myData.RmC01 = !myData.RmC01;
							}
							myData.RmC02 = !myData.RmC02;
							myData.RmC03 = !myData.RmC03;
							myData.RmC04 = !myData.RmC04;
							myData.RmC05 = !myData.RmC05;
							myData.RmC06 = !myData.RmC06;
							break;

						case "io":
							if (myData.RmN01)
							{
								myData.RmC01 = !myData.RmC01;
							}
							break;

						case "tu":
							myData.RmC02 = !myData.RmC02;
							break;

						case "lui":
							myData.RmC03 = !myData.RmC03;
							break;

						case "noi":
							myData.RmC04 = !myData.RmC04;
							break;

						case "voi":
							myData.RmC05 = !myData.RmC05;
							break;

						case "loro":
							myData.RmC06 = !myData.RmC06;
							break;
					}

					i++;
					myListViewV.MoveCurrentToPosition(i);
				}
			}
			
			myListViewV.Refresh();
		}

		//lvIndicativo2上でのクリック挙動（ヘッダークリック）を定義する関数
		private void lvIndicativo2_HeaderClickedHandler(object sender, RoutedEventArgs e)
		{
			GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
			System.ComponentModel.ICollectionView myListViewV = System.Windows.Data.CollectionViewSource.GetDefaultView(lvIndicativo1.ItemsSource);

			if (headerClicked != null)
			{
				string headerText = headerClicked.Column.Header.ToString();

				
			}
			myListViewV.Refresh();
		}


		//lvCongiuntivo上でのクリック挙動（ヘッダークリック）を定義する関数
		private void lvCongiuntivo_HeaderClickedHandler(object sender, RoutedEventArgs e)
		{
			GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
			System.ComponentModel.ICollectionView myListViewV = System.Windows.Data.CollectionViewSource.GetDefaultView(lvIndicativo1.ItemsSource);

			if (headerClicked != null)
			{
				string headerText = headerClicked.Column.Header.ToString();

				
			}
			myListViewV.Refresh();
		}



		//lvImperativo上でのクリック挙動（ヘッダークリック）を定義する関数
		private void lvImperativo_HeaderClickedHandler(object sender, RoutedEventArgs e)
		{
			GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
			System.ComponentModel.ICollectionView myListViewV = System.Windows.Data.CollectionViewSource.GetDefaultView(lvIndicativo1.ItemsSource);

			if (headerClicked != null)
			{
				string headerText = headerClicked.Column.Header.ToString();

				
			}
			myListViewV.Refresh();
		}

		private void CheckBox_Giapponese_UnChecked(object sender, RoutedEventArgs e)
		{
			nonGiapponeseEspressione();
		}

		private void nonGiapponeseEspressione()
		{
			// Writes "0" to the registry so CheckBox_Giapponese_Loaded restores Italian labels on
			// the next start. The Japanese-only tooltips are cleared.
			bJaponese = false;
			Regist.SetRegist("APPDATA", "Giapponese", "0");

			CheckBox_Giapponese.ToolTip = null;
			Indicativo1.Header = "Indicativo1";
			Indicativo2.Header = "Indicativo2";
			Imperativo.Header = "Imperativo/Condizionale";
			Congiuntivo.Header = "Congiuntivo";
			CheckBox_Participio_presente.Content = "P.Presente";
			CheckBox_Participio_passato.Content = "P.Passato";
			CheckBox_Gerundio.Content = "Gerundio";
			CheckBox_Ausiliare.Content = "Ausiliare";

			WordNumFrom_comboBox.ToolTip = null;
			WordNumTo_comboBox.ToolTip = null;
			textBox_MaxParola.ToolTip = null;
			ReadExcel_button.Content = "Domanda";
			ReadExcel_button.ToolTip = null;
						
			Answer_button.Content = "Risposta";
			this.Title = "ItakatuBello";

			label0.Content = "Infinito";
			label1.Content = "Coniugazione";
			label2.Content = "Soluzione";
			label4.Content = "numero di lista";
			
			toggleButtonConjList.Content = "Paradigma";
			toggleButtonConjList.ToolTip = null;
		}

		private void CheckBox_Giapponese_Checked(object sender, RoutedEventArgs e)
		{
			GiapponeseEspressione();
		}

		private void GiapponeseEspressione()
		{
			bJaponese = true;
			// Writes "1" so the next start restores Japanese labels. The list row texts are set
			// separately by the tab Loaded handlers, which also check bJaponese.
			Regist.SetRegist("APPDATA", "Giapponese", "1");
			
			CheckBox_Giapponese.ToolTip = "日本語表示・イタリア語表示";
			Indicativo1.Header = "直説法1";
			Indicativo2.Header = "直説法2";
			Imperativo.Header = "条件法・命令法";
			Congiuntivo.Header = "接続法";
			
			CheckBox_Participio_presente.Content = "現在分詞";
			CheckBox_Participio_passato.Content = "過去分詞";
			CheckBox_Gerundio.Content = "ジェルンディオ";
			CheckBox_Ausiliare.Content = "助動詞";
			
			WordNumFrom_comboBox.ToolTip = "動詞の不定詞、またはエクセルの列番号(3以上)を入力して下さい";
			WordNumTo_comboBox.ToolTip = "動詞の不定詞、またはエクセルの列番号(3以上)を入力して下さい";
			textBox_MaxParola.ToolTip = "リストボックスの単語数";
			
			ReadExcel_button.Content = "出題";
			Answer_button.Content = "解答";
			this.Title = "イタ活:ベッロ";
			
			label0.Content = "不定詞";
			label1.Content = "活用形";
			label2.Content = "正解";
			label4.Content = "リスト単語数";

			toggleButtonConjList.Content = "活用表";
			toggleButtonConjList.ToolTip = "左の単語の活用表を表示します";
		}

		//活用シートでのチェックボックスでのクリック処理、
		private void CheckBoxRoom2_Click(object sender, RoutedEventArgs e)
		{
			// Checking this box sets io and lui on its own row and turns the previous row's RmP02
			// brush red. Unchecking clears both and turns it yellow.
			CheckBox myCheck = (CheckBox)sender;

			if (myCheck.IsChecked == true)
			{
				// The checkbox sits in a row template, so its TemplatedParent is the row's
				// ContentPresenter, whose Content is the row's DataPr.
				ContentPresenter myContentPresenter = (ContentPresenter)myCheck.TemplatedParent;
				DataPr myData = (DataPr)myContentPresenter.Content;
				myDataPr myList = (myDataPr)lvIndicativo1.ItemsSource;
				System.ComponentModel.ICollectionView myListViewV = System.Windows.Data.CollectionViewSource.GetDefaultView(myList);
				
				myListViewV.MoveCurrentTo(myData);
				DataPr myCurrent = (DataPr)myListViewV.CurrentItem;
				myCurrent.RmC01 = true;
				myCurrent.RmC03 = true;
				
				// When the clicked row is the first one, moving back goes before the first item,
				// and the colour change is skipped.
				myListViewV.MoveCurrentToPrevious();
				if (!myListViewV.IsCurrentBeforeFirst)
				{
					DataPr myBefore = (DataPr)myListViewV.CurrentItem;
					myBefore.RmP02 = Brushes.Red;
				}
				myListViewV.Refresh();
			}
			if (myCheck.IsChecked == false)
			{
				ContentPresenter myContentPresenter = (ContentPresenter)myCheck.TemplatedParent;
				DataPr myData = (DataPr)myContentPresenter.Content;
				myDataPr myList = (myDataPr)lvIndicativo1.ItemsSource;
				System.ComponentModel.ICollectionView myListViewV = System.Windows.Data.CollectionViewSource.GetDefaultView(myList);
				
				myListViewV.MoveCurrentTo(myData);
				DataPr myCurrent = (DataPr)myListViewV.CurrentItem;
				myCurrent.RmC01 = false;
				myCurrent.RmC03 = false;
				
				myListViewV.MoveCurrentToPrevious();
				if (!myListViewV.IsCurrentBeforeFirst)
				{
					DataPr myBefore = (DataPr)myListViewV.CurrentItem;
					myBefore.RmP02 = Brushes.Yellow;
				}
				myListViewV.Refresh();
			}

		}

		//Windows 上でのクローズイベント
		private void Window1_Closed(object sender, EventArgs eventArgs)
		{
			// Closes the workbook without saving and quits the Excel instance started by
			// ExcelAutomation_G_Init.
			ExcelAutomation_G_Dispose();
		}
		
		public void label0_MouseRightButtonDown(object sender, EventArgs eventArgs)
		{
			// Lists every conjugation of the last-asked verb column: yL 0 reads sheet row 3. In
			// Japanese mode the name comes from column 1. In Italian mode it comes from column 2,
			// and "x" rows show a blank.
			string[] Conjs = new string[InfRev.Count];
			for (int yL = 0; yL < InfRev.Count-1; ++yL)
			{
				if (bJaponese)
				{
					Conjs[yL] = ExcelAutomation_GetCellValue_G(1, yL + 3) + " " + ExcelAutomation_GetCellValue_G(Question_NumX, yL + 3);
				}
				else
				{
					string ConjName = ExcelAutomation_GetCellValue_G(2, yL + 3);
					if (ConjName != "x")
					{
						Conjs[yL] = ConjName + " " + ExcelAutomation_GetCellValue_G(Question_NumX, yL + 3);
					}
					else
					{
						Conjs[yL] = " ";
					}
				}
			}
			
			ListBox1.ItemsSource = Conjs;
			ListBox1.Visibility = Visibility.Visible;    //リストボックスの表示
		}
		
		private void Indicativo1_Loaded(object sender, EventArgs eventArgs)	// XAMLクライアントでのロードイベント実装
		{
			myDataPr mydP = (myDataPr)lvIndicativo1.ItemsSource;
			// A list with three rows has its third row replaced by two blank rows, giving four,
			// one per tense. A list that already has four rows is left as it is, so rows are added
			// only once.
			if (mydP.Count == 3)				//読込中、他画面を開いていないときに行う
			{
				mydP.RemoveAt(2);
				mydP.Add(new DataPr(" ", true, true, true, true, true, true, false, false, false, false, false, false, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue));
				mydP.Add(new DataPr(" ", true, true, true, true, true, true, false, false, false, false, false, false, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue));
			}

			var myListViewV = System.Windows.Data.CollectionViewSource.GetDefaultView(mydP);
			if (bJaponese)
			{
				mydP[0].Tx = "直説法現在";
				mydP[1].Tx = "直説法半過去";
				mydP[2].Tx = "直説法遠過去"; 
				mydP[3].Tx = "直説法未来";
			}
			else
			{
				mydP[0].Tx = "Presente";
				mydP[1].Tx = "Imperfetto";
				mydP[2].Tx = "Passato remoto"; 
				mydP[3].Tx = "Futuro";
			}
			
			// Row i shows tense flag i (0 to 3), so the list starts from the shared flags each
			// time the tab loads.
			for (int i = 0; i < mydP.Count; ++i)
			{
				mydP[i].RmC01=bIo[i];
				mydP[i].RmC02=bTu[i];
				mydP[i].RmC03=bLui[i];
				mydP[i].RmC04=bNoi[i];
				mydP[i].RmC05=bVoi[i];
				mydP[i].RmC06=bLoro[i];
			}

			myListViewV.Refresh();
		}
		
		private void Indicativo1_LostFocus(object sender, EventArgs eventArgs)	// XAMLクライアントでのLostFocusイベント実装
		{
			// Copies the list rows back into the shared flags. Together with the Loaded handler,
			// this keeps the b arrays as the state that survives tab switches.
			var mydP = (myDataPr)lvIndicativo1.ItemsSource;

			for (int i = 0; i < mydP.Count; ++i)
			{
				bIo[i] = mydP[i].RmC01;
				bTu[i] = mydP[i].RmC02;
				bLui[i] = mydP[i].RmC03;
				bNoi[i] = mydP[i].RmC04;
				bVoi[i] = mydP[i].RmC05;
				bLoro[i] = mydP[i].RmC06;
			}
		}

		private void Indicativo2_Loaded(object sender, EventArgs eventArgs)	// XAMLクライアントでのロードイベント実装
		{
			var mydP = (myDataPr)lvIndicativo2.ItemsSource;
			if (mydP.Count == 3)				//読込中、他画面を開いていないときに行う
			{
				mydP.RemoveAt(2);
				mydP.Add(new DataPr(" ", true, true, true, true, true, true, false, false, false, false, false, false, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue));
				mydP.Add(new DataPr(" ", true, true, true, true, true, true, false, false, false, false, false, false, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue));
			}
			var myListViewV = System.Windows.Data.CollectionViewSource.GetDefaultView(mydP);

			if (bJaponese)
			{
				mydP[0].Tx = "直説法近過去";
				mydP[1].Tx = "直説法大過去";
				mydP[2].Tx = "直説法先立過去";
				mydP[3].Tx = "直説法前未来";
			}
			else
			{
				mydP[0].Tx = "Passato prossimo";
				mydP[1].Tx = "Trapassato prossimo";
				mydP[2].Tx = "Trapassato remoto";
				mydP[3].Tx = "Futuro anteriore";
			}

			for (int i = 0; i < mydP.Count; ++i)
			{
				// This tab covers tense indices 4-7, so row 0 maps to index 4 (Passato prossimo).
				mydP[i].RmC01 = bIo[i + 4];
				mydP[i].RmC02 = bTu[i + 4];
				mydP[i].RmC03 = bLui[i + 4];
				mydP[i].RmC04 = bNoi[i + 4];
				mydP[i].RmC05 = bVoi[i + 4];
				mydP[i].RmC06 = bLoro[i + 4];
			}

			myListViewV.Refresh();
		}

		private void Indicativo2_LostFocus(object sender, EventArgs eventArgs)
		{
			var mydP = (myDataPr)lvIndicativo2.ItemsSource;

			for (int i = 0; i < mydP.Count; ++i)
			{
				bIo[i + 4] = mydP[i].RmC01;
				bTu[i + 4] = mydP[i].RmC02;
				bLui[i + 4] = mydP[i].RmC03;
				bNoi[i + 4] = mydP[i].RmC04;
				bVoi[i + 4] = mydP[i].RmC05;
				bLoro[i + 4] = mydP[i].RmC06;
			}
		}

		private void Congiuntivo_Loaded(object sender, EventArgs eventArgs)
		{
			var mydP = (myDataPr)lvCongiuntivo.ItemsSource;
			if (mydP.Count == 3)				//読込中、他画面を開いていないときに行う
			{
				mydP.RemoveAt(2);
				mydP.Add(new DataPr(" ", true, true, true, true, true, true, false, false, false, false, false, false, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue));
				mydP.Add(new DataPr(" ", true, true, true, true, true, true, false, false, false, false, false, false, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue));
			}
			var myListViewV = System.Windows.Data.CollectionViewSource.GetDefaultView(mydP);

			if (bJaponese)
			{
				mydP[0].Tx = "接続法現在";
				mydP[1].Tx = "接続法半過去";
				mydP[2].Tx = "接続法過去";
				mydP[3].Tx = "接続法大過去";
			}
			else
			{
				mydP[0].Tx = "Presente";
				mydP[1].Tx = "Imperfetto";
				mydP[2].Tx = "Passato prossimo";
				mydP[3].Tx = "Trapassato prossimo";
			}

			for (int i = 0; i < mydP.Count; ++i)
			{
				// This tab covers tense indices 8-11, so row 0 maps to index 8 (Congiuntivo
				// Presente).
				mydP[i].RmC01 = bIo[i+8];
				mydP[i].RmC02 = bTu[i+8];
				mydP[i].RmC03 = bLui[i+8];
				mydP[i].RmC04 = bNoi[i + 8];
				mydP[i].RmC05 = bVoi[i + 8];
				mydP[i].RmC06 = bLoro[i + 8];
			}
			myListViewV.Refresh();
		}
		
		private void Congiuntivo_LostFocus(object sender, EventArgs eventArgs)
		{
			var mydP = (myDataPr)lvCongiuntivo.ItemsSource;

			for (int i = 0; i < mydP.Count; ++i)
			{
				bIo[i + 8] = mydP[i].RmC01;
				bTu[i + 8] = mydP[i].RmC02;
				bLui[i + 8] = mydP[i].RmC03;
				bNoi[i + 8] = mydP[i].RmC04;
				bVoi[i + 8] = mydP[i].RmC05;
				bLoro[i + 8] = mydP[i].RmC06;
			}
		}

		private void Imperativo_Loaded(object sender, EventArgs eventArgs)
		{
			var mydP = (myDataPr)lvImperativo.ItemsSource;
			// This tab has three rows, tense indices 12-14, so a fourth row is removed when
			// present.
			if (mydP.Count == 4)				//読込中、他画面を開いていないときに行う
			{
				mydP.RemoveAt(3);
			}
			var myListViewV = System.Windows.Data.CollectionViewSource.GetDefaultView(mydP);

			if (bJaponese)
			{
				mydP[0].Tx = "条件法現在";
				mydP[1].Tx = "条件法過去";
				mydP[2].Tx = "命令法";
			}
			else
			{
				mydP[0].Tx = "Condizionale Presente";
				mydP[1].Tx = "Condizionale Passato";
				mydP[2].Tx = "Imperativo";
			}

			for (int i = 0; i < mydP.Count; ++i)
			{
				mydP[i].RmC01 = bIo[i + 12];
				mydP[i].RmC02 = bTu[i + 12];
				mydP[i].RmC03 = bLui[i + 12];
				mydP[i].RmC04 = bNoi[i + 12];
				mydP[i].RmC05 = bVoi[i + 12];
				mydP[i].RmC06 = bLoro[i + 12];
			}

			//命令法にはioの活用がない
			mydP[2].RmC01 = false;
			// Index 14 is the imperative. Its io flag is forced off in the row and in bIo, and
			// RmN01 false stops the click handlers from turning it back on.
			bIo[14] = false;
			mydP[2].RmN01 = false;
			myListViewV.Refresh();

			if (FirstLoad_Flag)
			{
				FirstLoad_Flag = false;
			}
		}

		private void Imperativo_LostFocus(object sender, EventArgs eventArgs)
		{
			var mydP = (myDataPr)lvImperativo.ItemsSource;

			for (int i = 0; i < mydP.Count; ++i)
			{
				bIo[i + 12] = mydP[i].RmC01;
				bTu[i + 12] = mydP[i].RmC02;
				bLui[i + 12] = mydP[i].RmC03;
				bNoi[i + 12] = mydP[i].RmC04;
				bVoi[i + 12] = mydP[i].RmC05;
				bLoro[i + 12] = mydP[i].RmC06;
			}
		}

		//辞書の動詞を順にWebから取得してファイルに保存する
		private void Read_button_Pressed(object sender, RoutedEventArgs e)
		{
			// Loads the word list, then requests each word from the From index onward.
			ReadDIC();
			NumberFrom = int.Parse(WordNumFrom_comboBox.Text);
			for (int i = NumberFrom; i < DicI.Length; i++)
			{
				while (!SearchEnd_Flag) ;
				// Each request's callbacks save the page and set SearchEnd_Flag, and the loop
				// spins on that flag before sending the next request.
				VerbSearch(DicI[i]);	//WebAPIに動詞の不定詞を渡し、活用ページを得る。
				System.Media.SystemSounds.Beep.Play();
				SearchEnd_Flag = false;
			}
		}

		//保存した活用ページを解析する
		private void ReadHTML_button_Pressed(object sender, RoutedEventArgs e)
		{
			// Parses only the saved page whose number is in the From box.
			NumberFrom = int.Parse(WordNumFrom_comboBox.Text);
			{
				HTMLAnalize(pstrGetFileName + NumberFrom + ".htm");
			}
		}

		// イタ活のAnswer_button上でのイベントクリック時
		private void Answer_button_Pressed(object sender, RoutedEventArgs e)
		{
			// Compare bNewAnswer: the first press after a new question only reveals the answer.
			if (!bNewAnswer)
			{
				Question_G();
			}
			else
			{
				bNewAnswer = false;
			}
			
			label2.Content = ReadConj;
		}

		// イタ活のReadExcel_button上でのイベントクリック時
		private void ReadExcel_button_Pressed(object sender, RoutedEventArgs e)
		{
			// Draws a question and marks it as new, so the next answer press only reveals it.
			Question_G();
			bNewAnswer = true;
		}

		private void Question()
		{
			NumberFrom = int.Parse(WordNumFrom_comboBox.Text);
			NumberTo = int.Parse(WordNumTo_comboBox.Text);
			int colX = 3;
			int rowX = 1;
			int rowY;
			do
			{
				// Draws from index 3 to Count-1 until it finds a row that is non-blank, not "x"
				// and flagged. Adding 2 turns the index into a sheet row, so index 16 becomes row
				// 18.
				rowY = getRandom(3, InfRev.Count-1);
			} while (InfRev[rowY].ToString() == "x" || InfRev[rowY].ToString() == "" || bConj[rowY] == false);
			rowY = rowY + 2;

			string SheetName = "Sheet1";
			// This variant reads the named sheet and always uses column 3, the first infinitive,
			// and row 1 for the label.
			string W1 = ExcelAutomation_GetCellValue(SheetName, colX, rowX);
			string W2 = ExcelAutomation_GetCellValue(SheetName, 1, rowY);
			ReadConj = ExcelAutomation_GetCellValue(SheetName, colX, rowY);
			label0.Content = W1;
			if (bJaponese)
			{
				for (int i = 0; i < ConjBase0.Length; ++i)
				{
					W2 = W2.Replace(ConjBase0[i], ConjBase0J[i]);
				}
				for (int i = ConjBase.Length - 1; i >= 0; --i)
				{
					W2 = W2.Replace(ConjBase[i], ConjBaseJ[i]);
				}
			}
			label1.Content = W2;
			label2.Content = "";
		}

		// ReadExcel時の処理
		private void Question_G()
		{
			int rowY;
			int[] NumberFromTo;
			int colX = 3;
			string xR;
			int rowX = 1;

			// The four checkbox states are read into both the fields and bConj. CheckToRow then
			// rebuilds bConj from them and from the per-person flags.
			bParticipio_presente = CheckBox_Participio_presente.IsChecked.Value;
			bConj[(int)Inf["Participio presente"]] = bParticipio_presente;
			bGerundio = CheckBox_Gerundio.IsChecked.Value;
			bConj[(int)Inf["Gerundio"]] = bGerundio;
			bParticipio_passato = CheckBox_Participio_passato.IsChecked.Value;
			bConj[(int)Inf["Participio passato"]] = bParticipio_passato;
			bAusiliare = CheckBox_Ausiliare.IsChecked.Value;
			bConj[(int)Inf["Ausiliare"]] = bAusiliare;
			
			CheckToRow();
			ListBox1.Visibility = Visibility.Hidden;    //リストボックスの非表示

			//出題する活用形の行をランダムに選ぶ
			int Wloop = 0;
			// Draws row indices until one is flagged. When no flag is true, IndexOf returns -1,
			// the loop stops after its first draw, and that row is asked anyway.
			do
			{
				rowY = getRandom(1, InfRev.Count - 1);
				Wloop++;
			} while (!bConj[rowY] && Wloop < int.MaxValue && Array.IndexOf(bConj, true) >= 0);
			
			rowY = rowY + 2;


			
			//問題格納
			string NumberFromStr = (WordNumFrom_comboBox.Text == null) ? "" : WordNumFrom_comboBox.Text;
			string NumberToStr = (WordNumTo_comboBox.Text == null) ? "" : WordNumTo_comboBox.Text;
			NumberFromStr = (NumberFromStr.Trim() == "") ? "0" : NumberFromStr.Trim();
			NumberToStr = (NumberToStr.Trim() == "") ? "0" : NumberToStr.Trim();
			// When both boxes hold numbers, they are column numbers. Otherwise, both texts are
			// looked up in row 1.
			if (int.TryParse(NumberFromStr, out NumberFrom) && int.TryParse(NumberToStr, out NumberTo))
			{
				NumberFromTo=preparation(NumberFrom, NumberTo);
				NumberFrom = NumberFromTo[0];
				NumberTo = NumberFromTo[1];

				colX = getRandom(NumberFrom, NumberTo);
				xR = ExcelAutomation_GetCellValue_G(colX, rowX);
			}
			else
			{
				string W1 = WordNumFrom_comboBox.Text;
				string W2 = WordNumTo_comboBox.Text;

				// An empty box is replaced by a fixed word before the search, so Find is never
				// given an empty string.
				if (W1 == "") { W1 = "NS"; }
				if (W2 == "") { W2 = "NS"; }

				NumberFrom = ExcelAutomation_Find_G(W1);
				NumberTo = ExcelAutomation_Find_G(W2);
				// ExcelAutomation_Find_G returns 1 for a word it cannot find. If neither word is
				// found, column 1 is used. If only To is missing, the From column is asked with
				// the typed text as the label.
				if (NumberFrom == 1 && NumberTo == 1)
				{
					xR = "non ";
					colX = 1;
				}
				else if (NumberTo == 1)
				{
					xR = W1;
					colX = NumberFrom;
				}
				else
				{
					// A missing From with a found To starts the range at column 3.
					if (NumberFrom == 1)
					{
						NumberFrom = 3;
					}
					NumberFromTo = preparation(NumberFrom, NumberTo);
					NumberFrom = NumberFromTo[0];
					NumberTo = NumberFromTo[1];
					colX = getRandom(NumberFrom, NumberTo);
					xR = ExcelAutomation_GetCellValue_G(colX, rowX);
				}
			}
			// Kept so the conjugation lists show the forms of the verb just asked.
			Question_NumX = colX;

			//答えの格納
			string ConjName = ExcelAutomation_GetCellValue_G(2, rowY);
			ReadConj = ExcelAutomation_GetCellValue_G(colX, rowY);

			//イタ活への転送
			label0.Content = xR;

			//活用名の日本語化
			if (bJaponese)
			{
				// Translation replaces the no-person names first and then the tense names from
				// last to first. This way "Congiuntivo Passato prossimo" (index 10) is converted
				// whole before "Passato prossimo" (index 4) could match inside it.
				for (int i = 0; i < ConjBase0.Length; ++i)
				{
					ConjName = ConjName.Replace(ConjBase0[i], ConjBase0J[i]);
				}
				for (int i = ConjBase.Length - 1; i >= 0; --i)
				{
					ConjName = ConjName.Replace(ConjBase[i], ConjBaseJ[i]);
				}
			}

			//イタ活への転送
			label1.Content = ConjName;
			label2.Content = "";
		}


		// イタ活のReadExcel_button上でのイベントクリック時
		private void ReadExcel_button_Pressed_G(object sender, RoutedEventArgs e)
		{
			// Shows both labels before a new question, in case the user hid them.
			checkBox_Conjugate_Visible.IsChecked = true;
			checkBox_Infinito_Visible.IsChecked = true;
			
			Question_G();
			bNewAnswer = true;
		}

		/// <summary>
		/// Returns an ordered column range. The bounds are swapped if reversed and raised to at
		/// least 3, and To is capped at the word count plus 2 because columns 3 to n+2 hold the
		/// first n words. For example, 1 and 40 with 24 words become 3 and 26.
		/// </summary>
		private int[] preparation(int NumberFrom, int NumberTo)
		{
			if (NumberFrom > NumberTo)
			{
				int temp = NumberFrom;
				NumberFrom = NumberTo;
				NumberTo = temp;
			}

			if (NumberFrom < 3)
			{
				NumberFrom = 3;
			}
			if (NumberTo < 3)
			{
				NumberTo = 3;
			}

			int textBox_int;
			// A word-count box that is not a number counts as 1, so the range collapses to column
			// 3.
			if(!int.TryParse(textBox_MaxParola.Text, out textBox_int)) { textBox_int=1; }
			if (NumberTo > textBox_int + 2)
			{
				NumberTo = textBox_int + 2;
				if (NumberFrom > textBox_int + 2)
				{
					NumberFrom = textBox_int + 2;
				}
			}
			// Before version 12 a sheet has 256 columns, so both bounds are capped at 255.
			if (!ExcelVersion12_Flag)
			{
				if (NumberFrom > 255)
				{
					NumberFrom = 255;
				}
				if (NumberTo > 255)
				{
					NumberTo = 255;
				}
			}

			int[] NumberFromTo = new int[2] { NumberFrom, NumberTo };

			return NumberFromTo;
		}

		/// <summary>
		/// Returns an inclusive random value. getRandom(3, 26) has a width of 23, so _getRandom1(0,
		/// 23) gives an offset and the result lies between 3 and 26. Widths of 256 or more use
		/// 16-bit draws, so the range must lie within 0 to 65535.
		/// </summary>
		private int getRandom(int minN, int maxN)
		{
			int rValue = -1;
			int temp;
			if (minN > maxN)
			{
				temp = minN;
				minN = maxN;
				maxN = temp;
			}
			int wide = maxN - minN;
			if (wide < 256)
			{
				rValue = minN + _getRandom1(0, wide);
			}
			else
			{
				rValue = _getRandom2(minN, maxN);
			}
			return rValue;
		}

		private int _getRandom2(int minN, int maxN)
		{
			int rValue = -1;
			byte[] rBytes = new byte[2];
			System.Security.Cryptography.RNGCryptoServiceProvider rRNGCrypto
				= new System.Security.Cryptography.RNGCryptoServiceProvider();
			// Rejection sampling: 16-bit values outside the inclusive range are drawn again, so
			// every value in range is equally likely.
			while (minN > rValue || rValue > maxN)
			{
				rRNGCrypto.GetBytes(rBytes);
				rValue = rBytes[0] + rBytes[1] * 256;
			}
			return rValue;
		}
		private int _getRandom1(int minN, int maxN)
		{
			int rValue = -1;
			byte[] rBytes = new byte[1];
			var rRNGCrypto = new RNGCryptoServiceProvider();
			// Bytes outside the range are discarded. For the range 0 to 23, a byte of 200 is
			// redrawn and a byte of 7 is returned.
			while (minN > rValue || rValue > maxN)
			{
				rRNGCrypto.GetBytes(rBytes);
				rValue = rBytes[0];
			}
			return rValue;
		}

		//保存した活用ページから活用形の配列を作成
		private bool HTMLAnalize(string CFN)
		{
			// Each pattern embeds re through its text. The person patterns capture the first form
			// and its class, plus an optional second form on the same line.
			Regex re = new Regex(property);
			Regex reWarning = new Regex("Warning!");
			// Group 2 is the auxiliary word that follows a class value inside a paragraph, and it
			// is trimmed when stored.
			Regex reInfinitoSanma = new Regex("<p>.*?(" + re + ")>(avere |essere ).*</span>");
			Regex reInfinito = new Regex("Infinito:.*?(" + re + ")>(.*)</span>");
			// The participle labels and their forms span a line break in the page, so these
			// patterns include \r\n.
			Regex reParticipioPresente = new Regex("Participio presente:.*?\r\n.*?(?<Prop1>" + re + ")>(?<Word1>.*?)</span>(.*?(?<Prop2>" + re + ")>(?<Word2>.*)</span><br>)?", RegexOptions.Multiline);
			Regex reGerundio = new Regex("Gerundio:.*?(?<Prop1>" + re + ")>(?<Word1>.*?)</span>(.*?(?<Prop2>" + re + ")>(?<Word2>.*)</span><br>)?");
			Regex reParticipioPassato = new Regex("Participio \r\n.*?passato:.*?(?<Prop1>" + re + ")>(?<Word1>.*?)</span>(.*?(?<Prop2>" + re + ")>(?<Word2>.*)</span><br>)?", RegexOptions.Multiline);
			Regex reIo = new Regex(">io<.*?(?<Prop1>" + re + ")>(?<Word1>.*?)</span>(.*?(?<Prop2>" + re + ")>(?<Word2>.*)</span><br>)?");
			Regex reTu = new Regex(">tu<.*?(?<Prop1>" + re + ")>(?<Word1>.*?)</span>(.*?(?<Prop2>" + re + ")>(?<Word2>.*)</span><br>)?");
			Regex reLui = new Regex(">lui<.*?(?<Prop1>" + re + ")>(?<Word1>.*?)</span>(.*?(?<Prop2>" + re + ")>(?<Word2>.*)</span><br>)?");
			Regex reNoi = new Regex(">noi<.*?(?<Prop1>" + re + ")>(?<Word1>.*?)</span>(.*?(?<Prop2>" + re + ")>(?<Word2>.*)</span><br>)?");
			Regex reVoi = new Regex(">voi<.*?(?<Prop1>" + re + ")>(?<Word1>.*?)</span>(.*?(?<Prop2>" + re + ")>(?<Word2>.*)</span><br>)?");
			Regex reLoro = new Regex(">loro<.*?(?<Prop1>" + re + ")>(?<Word1>.*?)</span>(.*?(?<Prop2>" + re + ")>(?<Word2>.*)</span><br>)?");

			//ファイルの読み込み
			readText = pstrSaveFileDirName + CFN;
			try
			{
				StreamReader sr = new StreamReader(readText, System.Text.Encoding.Default);
				readText = sr.ReadToEnd();
				sr.Close();
			}
			catch
			{
				// A page that cannot be read returns false and leaves every array unchanged.
				return false;
			}
			Match m1 = null;
			Match m2 = null;
			Match m3 = null;

			//ファイルの検索
			MatchCollection mc1 = reParticipioPresente.Matches(readText);
			MatchCollection mc2 = reGerundio.Matches(readText);
			MatchCollection mc3 = reParticipioPassato.Matches(readText);
			MatchCollection mc4 = reIo.Matches(readText);
			MatchCollection mc5 = reTu.Matches(readText);
			MatchCollection mc6 = reLui.Matches(readText);
			MatchCollection mc7 = reNoi.Matches(readText);
			MatchCollection mc8 = reVoi.Matches(readText);
			MatchCollection mc9 = reLoro.Matches(readText);
			m1 = reWarning.Match(readText);
			m2 = reInfinitoSanma.Match(readText);
			m3 = reInfinito.Match(readText);
			if (m2.Success) { Ausiliare = m2.Groups[2].Value; Ausiliare = Ausiliare.Trim(); }	//助動詞
			if (m3.Success) { Infinito = m3.Groups[2].Value; }	//不定詞
			// When the page contains "Warning!", the prefix marks the infinitive so the problem
			// shows wherever it is used.
			if (m1.Success) { Infinito = "***Warning!*** " + Infinito; }	//警告付きページの判定

			//ローデングした動詞情報を地盤として、実際の解析と変換を行う。
			//解析1
			for (int i = 0; i < mc1.Count; ++i)
			{
				ParticipioPresente[0] = mc1[0].Groups["Prop1"].Value;
				ParticipioPresente[1] = mc1[0].Groups["Word1"].Value;
				ParticipioPresente[2] = mc1[0].Groups["Prop2"].Value;
				ParticipioPresente[3] = mc1[0].Groups["Word2"].Value;
			}
			for (int i = 0; i < mc2.Count; ++i)
			{
				Gerundio[0] = mc2[0].Groups["Prop1"].Value;
				Gerundio[1] = mc2[0].Groups["Word1"].Value;
				Gerundio[2] = mc2[0].Groups["Prop2"].Value;
				Gerundio[3] = mc2[0].Groups["Word2"].Value;
			}
			for (int i = 0; i < mc3.Count; ++i)
			{
				ParticipioPassato[0] = mc3[0].Groups["Prop1"].Value;
				ParticipioPassato[1] = mc3[0].Groups["Word1"].Value;
				ParticipioPassato[2] = mc3[0].Groups["Prop2"].Value;
				ParticipioPassato[3] = mc3[0].Groups["Word2"].Value;
			}
			//解析2
			for (int i = 0; i < mc4.Count; ++i)
			{
				Io[0, i] = mc4[i].Groups["Prop1"].Value;
				Io[1, i] = mc4[i].Groups["Word1"].Value;
				Io[2, i] = mc4[i].Groups["Prop2"].Value;
				Io[3, i] = mc4[i].Groups["Word2"].Value;
			}
			for (int i = 0; i < mc5.Count; ++i)
			{
				Tu[0, i] = mc5[i].Groups["Prop1"].Value;
				Tu[1, i] = mc5[i].Groups["Word1"].Value;
				Tu[2, i] = mc5[i].Groups["Prop2"].Value;
				Tu[3, i] = mc5[i].Groups["Word2"].Value;
			}
			for (int i = 0; i < mc6.Count; ++i)
			{
				Lui[0, i] = mc6[i].Groups["Prop1"].Value;
				Lui[1, i] = mc6[i].Groups["Word1"].Value;
				Lui[2, i] = mc6[i].Groups["Prop2"].Value;
				Lui[3, i] = mc6[i].Groups["Word2"].Value;
			}
			for (int i = 0; i < mc7.Count; ++i)
			{
				Noi[0, i] = mc7[i].Groups["Prop1"].Value;
				Noi[1, i] = mc7[i].Groups["Word1"].Value;
				Noi[2, i] = mc7[i].Groups["Prop2"].Value;
				Noi[3, i] = mc7[i].Groups["Word2"].Value;
			}
			for (int i = 0; i < mc8.Count; ++i)
			{
				Voi[0, i] = mc8[i].Groups["Prop1"].Value;
				Voi[1, i] = mc8[i].Groups["Word1"].Value;
				Voi[2, i] = mc8[i].Groups["Prop2"].Value;
				Voi[3, i] = mc8[i].Groups["Word2"].Value;
			}
			for (int i = 0; i < mc9.Count; ++i)
			{
				Loro[0, i] = mc9[i].Groups["Prop1"].Value;
				Loro[1, i] = mc9[i].Groups["Word1"].Value;
				Loro[2, i] = mc9[i].Groups["Prop2"].Value;
				Loro[3, i] = mc9[i].Groups["Word2"].Value;
			}
			return true;
		}

		//動詞の活用ページを非同期に取得する
		public static void VerbSearch(string tango)
		{
			// The word is appended to the query without escaping. The response goes through
			// ResponseCallback, then ReadCallback and WriteFile, all on the static webreq, so only
			// one request can be tracked at a time.
			webreq = (HttpWebRequest)WebRequest.Create("http://www.verbix.com/webverbix/go.asp?language=ita&verb=" + tango + "&Submit=Conjugate%21");
			webreq.ReadWriteTimeout = 10000;
			webreq.Timeout = 10000;
			webreq.BeginGetResponse(new AsyncCallback(ResponseCallback), webreq);
		}

		public static void VerbGoodSearch(string tango)
		{
			// Uses the same callbacks as VerbSearch, so this response is saved as a numbered page
			// in the same way.
			webreq = (HttpWebRequest)WebRequest.Create("http://www.goodsearch.com/Search.aspx?Keywords=" + tango);
			webreq.ReadWriteTimeout = 10000;
			webreq.Timeout = 10000;
			webreq.BeginGetResponse(new AsyncCallback(ResponseCallback), webreq);
		}

		public static void OpenDocument_Tango()
		{
			try
			{
				string filepath = @"C:\Users\demo\Documents\Italiano\italiao692128di.txt";
				StreamReader sr = new StreamReader(filepath, System.Text.Encoding.Default);
				readText = sr.ReadToEnd();
				sr.Close();
			}
			catch (Exception e)
			{
				// A read failure only shows the exception text, and readText keeps its previous
				// value.
				MessageBox.Show(e.ToString());
			}
		}

		//読み込んだテキストを単語配列に格納する
		public static void toArray()
		{
			// Accepts lines of the form reading, tab, word ending in are, ere or ire.
			// "abc\tandare" gives "abc" and "andare", and lines that do not match are skipped
			// without taking a slot.
			Regex reTango = new Regex(@"^(.*)\t(.*(are|ere|ire))$");

			// 文字列を改行ごとに配列に格納する
			StringReader reader = new StringReader(readText);
			Match mc = null;
			int i = 0;
			string line = "";
			while ((line = reader.ReadLine()) != null)
			{
				mc = reTango.Match(line);
				if (mc.Success)
				{
					DicN[i] = mc.Groups[1].Value;	//曖昧読み 配列
					DicI[i] = mc.Groups[2].Value;	//正確読み 配列
					i++;
				}
			}
			reader.Close();
		}

		//レスポンスの受信を開始する
		private static void ResponseCallback(IAsyncResult ar)
		{
			// Runs on a pool thread. A WebException skips the word by advancing NumberFrom and
			// releasing SearchEnd_Flag so the download loop can continue.
			webreq = (HttpWebRequest)ar.AsyncState;
			try
			{
				st = webreq.EndGetResponse(ar).GetResponseStream();
				st.BeginRead(bufferData, 0, bufferData.Length, new AsyncCallback(ReadCallback), st);
			}
			catch (WebException ex)
			{
				//取得できなかった動詞は飛ばして次の動詞へ進める
				if (ex.Response != null) { ex.Response.Close(); }
				NumberFrom++;
				SearchEnd_Flag = true;
			}
		}

		//受信データを読み進め、終わったらファイルに書き出す
		private static void ReadCallback(IAsyncResult ar)
		{
			Stream response = (Stream)ar.AsyncState;
			int readSize = response.EndRead(ar);

			// EndRead returns 0 only at the end of the stream. Until then, each chunk is appended
			// and another read is started with the same buffer.
			if (readSize > 0)
			{
				requestData.Write(bufferData, 0, readSize);

				response.BeginRead(bufferData, 0, bufferData.Length,
					new AsyncCallback(ReadCallback), response);
			}
			else
			{
				// The whole response is written, then the response stream is closed, and a fresh
				// buffer is prepared for the next word.
				WriteFile(requestData);
				st.Close();
				requestData.Dispose();
				requestData = new MemoryStream();
			}
		}

		//受信データをファイルに書き出す
		public static void WriteFile(Stream st)
		{
			// FileMode.Create overwrites an older page with the same number. The parameter st
			// hides the static field of the same name.
			srmSaveFile = new FileStream(pstrSaveFileDirName + pstrGetFileName + NumberFrom.ToString() + ".htm", FileMode.Create);  //Fileオブジェクト作成　パス,C#指定クリエイト

			// Rewinds the stream because the received bytes were written into it, leaving the
			// position at the end.
			st.Position = 0;
			int iBytesRead;
			while ((iBytesRead = st.Read(WriteFile_buffer, 0, WriteFile_bufferSize)) > 0)
			{
				srmSaveFile.Write(WriteFile_buffer, 0, iBytesRead);
			}
			srmSaveFile.Close();

			// The flag is released and the number advanced only after the file is closed, so the
			// file name always matches the word that was fetched.
			SearchEnd_Flag = true;
			NumberFrom++;
		}

		//単語リストのファイルを読み込み、配列に格納するメソッド。
		public static void ReadDIC()
		{
			// Code page 51932 is EUC-JP. Each line becomes one entry, replacing whatever toArray
			// stored.
			DicI = System.IO.File.ReadAllLines(pstrSaveFileDirName + "Ita_DIC.txt", System.Text.Encoding.GetEncoding(51932));
		}

		public static string GetExeAppPath()
		{
			System.Reflection.Assembly myAsm = System.Reflection.Assembly.GetEntryAssembly();
			if (myAsm == null)
			{
				// Without an entry assembly the path is empty, and Path_Current becomes just a
				// separator.
				return "";
			}
			
			return Path.GetDirectoryName(myAsm.Location);
		}

		//Excelの初期化　ブックを開き、シート"Sheet1"を取得する
		public void ExcelAutomation_G_Init()
		{
			ExcelVersion12_Flag = ExcelVersionNumber >= 12;	//Excel2007以降は.xlsx
			string fileName = ExcelVersion12_Flag ? ItalianoXlsx : ItalianoXls;
			// The workbook in the exe folder is used when present, otherwise the one in the fixed
			// folder. The sheet named "Sheet1" is used by every _G accessor.
			workbookPath_G = File.Exists(Path_Current + fileName) ? Path_Current + fileName : Path_Italiano + fileName;

			excelApp_G = new Microsoft.Office.Interop.Excel.Application();
			excelWorkbook_G = excelApp_G.Workbooks.Open(workbookPath_G);
			excelSheets_G = excelWorkbook_G.Worksheets;
			currentSheet_G = "Sheet1";
			excelWorksheet_G = (Worksheet)excelSheets_G[currentSheet_G];
		}

		//Excelの終了処理
		public void ExcelAutomation_G_Dispose()
		{
			excelWorkbook_G.Close(false, oMissing_G, oMissing_G);
			excelApp_G.Quit();
		}

		//	ExcelファイルのSheet"Sheet1"のX列、Y行のセルの文字列を取得する
		public string ExcelAutomation_GetCellValue_G(int X, int Y)
		{

			// Cells takes the row first, so Y is the row and X the column. An empty cell returns
			// "".
			if(excelWorksheet_G.Cells[Y, X] is Range range)
			{
				if (range.Cells.Value2 != null)
				{
					return range.Cells.Value2.ToString();
				}
				else
				{
					return "";
				}
			}
			else
			{
				return "";
			}
		}

		//	Excelファイルの指定シートのX列、Y行のセルの文字列を取得する
		public string ExcelAutomation_GetCellValue(string SheetName, int X, int Y)
		{
			// Same as ExcelAutomation_GetCellValue_G but for any named sheet. Value2 gives the raw
			// cell value, which is turned into text.
			Worksheet sheet = (Worksheet)excelSheets_G[SheetName];
			if (sheet.Cells[Y, X] is Range range && range.Cells.Value2 != null)
			{
				return range.Cells.Value2.ToString();
			}
			return "";
		}

		//ExcelファイルのSheet"Sheet1"の1行目、X1列からX2列のセルの値を取得する
		public object[,] ExcelAutomation_GetRowValue_G(int X1, int X2, int Y)
		{
			// Always reads row 1 and ignores Y. The result is indexed from 1, so with X1 = 3,
			// element [1,1] is C1 and [1,2] is D1.
			if (excelWorksheet_G.Range[excelWorksheet_G.Cells[1, X1], excelWorksheet_G.Cells[1, X2]] is Range range)
			{
				return (object[,])range.Value;          //オブジェクトの配列で取得
			}
			else
			{
				return null;
			}
		}

		public object[,] ExcelAutomation_GetColumnValue_G(int X, int Y1, int Y2)
		{
			// Element [i,1] holds row Y1+i-1 of column X.
			if (excelWorksheet_G.Range[excelWorksheet_G.Cells[Y1, X], excelWorksheet_G.Cells[Y2, X]] is Range range)
			{
				return (object[,])range.Value;          //オブジェクトの配列で取得
			}
			else
			{
				return null;
			}
		}
		
		public int ExcelAutomation_Find_G(String FindWord)   	//1行目から単語を検索し、列番号を返す
		{
			// Searches row 1 from column 3 for a cell equal to the whole word. Text that is not
			// found but is a number is taken as a column, so "5" gives 5. Anything else returns 1,
			// which callers treat as not found.
			rng_G = excelWorksheet_G.Range[excelWorksheet_G.Cells[1, 3], excelWorksheet_G.Cells[1, COLUMNMAX + 3]];

			Range idRng = rng_G.Find(
				FindWord,                         // 検索文字列
				Type.Missing,                     // After
				Type.Missing,                     // LookIn
				XlLookAt.xlWhole,                 // 一致条件 xlWhole - セル内容全体
				Type.Missing,                     // SearchOrder
				XlSearchDirection.xlNext,         // 検索する方向 xlNext - 次へ
				Type.Missing,                     // MatchCase
				Type.Missing,                     // MatchByte
				Type.Missing                      // SearchFormat
			);

			if (idRng != null)
				{
					return idRng.Cells.Column;
				}			
			else if (int.TryParse(FindWord, out int x))
			{
				return x;
			}
			else
			{
				return 1;
			}
		}

		public int ExcelAutomation_ConjToNum(String ConjWord)   	//行を検索する
		{
			int cL = 2;
			
			// Searches column 2 from row 3 to ROWMAX for the whole name. It returns the sheet row,
			// or 1 when the name is absent.
			rng_G = excelWorksheet_G.Range[excelWorksheet_G.Cells[3, cL], excelWorksheet_G.Cells[ROWMAX, cL]];

			Range idRng = rng_G.Find(
				ConjWord,                         // 検索文字列
				Type.Missing,                     // After
				Type.Missing,                     // LookIn
				XlLookAt.xlWhole,                 // 一致条件 xlWhole - セル内容全体
				Type.Missing,                     // SearchOrder
				XlSearchDirection.xlNext,         // 検索する方向 xlNext - 次へ
				Type.Missing,                     // MatchCase
				Type.Missing,                     // MatchByte
				Type.Missing                      // SearchFormat
			);

			if (idRng != null)
			{
				return idRng.Cells.Row;
			}
			else
			{
				return 1;
			}
		}

		public void CheckToRow()
		{
			// Every row is cleared first, so only rows tied to a checked box or a person flag stay
			// askable.
			for (int i = 0; i < bConj.Length; ++i)
			{
				bConj[i] = false;
			}
			bConj[(int)Inf["Participio presente"]] = bParticipio_presente;
			bConj[(int)Inf["Gerundio"]] = bGerundio;
			bConj[(int)Inf["Participio passato"]] = bParticipio_passato;
			bConj[(int)Inf["Ausiliare"]] = bAusiliare;


			for (int i = 0; i < ConjBase.Length; ++i)
			{
				// Column-2 names must have the form "<tense> :<Person>". "Futuro :Noi" takes
				// bNoi[3], and a missing key unboxes null and throws.
				bConj[(int)Inf[ConjBase[i]+" :Io"]] = bIo[i];
				bConj[(int)Inf[ConjBase[i] + " :Tu"]] = bTu[i];
				bConj[(int)Inf[ConjBase[i] + " :Lui"]] = bLui[i];
				bConj[(int)Inf[ConjBase[i] + " :Noi"]] = bNoi[i];
				bConj[(int)Inf[ConjBase[i] + " :Voi"]] = bVoi[i];
				bConj[(int)Inf[ConjBase[i] + " :Loro"]] = bLoro[i];
			}
		}

		//活用読み込みの際に重音符号を実装する
		public void ExcelGrave()
		{
			Infinito = TransGrave(Infinito);

			ParticipioPresente[1] = TransGrave(ParticipioPresente[1]);
			Gerundio[1] = TransGrave(Gerundio[1]);
			ParticipioPassato[1] = TransGrave(ParticipioPassato[1]);

			// Only the form slots (index 1) of tense columns 0 to 13 are converted, and the class
			// slots are left as they are.
			for (int i = 0; i < 14; ++i)
			{
				Io[1, i] = TransGrave(Io[1, i]);
				Tu[1, i] = TransGrave(Tu[1, i]);
				Lui[1, i] = TransGrave(Lui[1, i]);
				Noi[1, i] = TransGrave(Noi[1, i]);
				Voi[1, i] = TransGrave(Voi[1, i]);
				Loro[1, i] = TransGrave(Loro[1, i]);
			}
		}

		//HTMLの重音・鋭音符号を全角文字と記号に置き換える
		public string TransGrave(string W)
		{
			//アグラーブ&agrave;→ａ`の変換
			Regex reAgr = new Regex("&agrave;");
			W = reAgr.Replace(W, "ａ`");
			//エグラーブ&egrave;→ｅ`の変換
			Regex reEgr = new Regex("&egrave;");
			W = reEgr.Replace(W, "ｅ`");
			//オグラーブ&ograve;→ｏ`の変換
			Regex reOgr = new Regex("&ograve;");
			W = reOgr.Replace(W, "ｏ`");
			//イグラーブ&igrave;→ｉ`の変換
			Regex reIgr = new Regex("&igrave;");
			W = reIgr.Replace(W, "ｉ`");
			//ウグラーブ&ugrave;→ｕ`の変換
			Regex reUgr = new Regex("&ugrave;");
			W = reUgr.Replace(W, "ｕ`");
			//エキュート&eacute;→ｅ'の変換
			Regex reEacu = new Regex("&eacute;");
			W = reEacu.Replace(W, "ｅ'");

			return W;
		}

		//Dictionary 初期化
		public void InfInit()
		{
			string W;
			// Reads column 2 from rows 2 to 111 and stores each under row minus 2, so row 2 is
			// index 0. A repeated name makes Hashtable.Add throw.
			for (int i = 2; i < 112; ++i)
			{
				{
					W = ExcelAutomation_GetCellValue_G(2, i);
					if (W != "x" && W != "")
					{
						Inf.Add(W, i - 2);
					}
					InfRev.Add(i - 2, W);
				}
			}
		}

		/*	以下はイタ活だけに見られるイベント
		*/
		private void checkBox_Conjugate_Visible_Checked(object sender, RoutedEventArgs e)
		{
			// These four handlers only show or hide the conjugation and infinitive labels.
			// Question_G still fills them while they are hidden.
			label1.Visibility = Visibility.Visible;
		}

		private void checkBox_Conjugate_Visible_Unchecked(object sender, RoutedEventArgs e)
		{
			label1.Visibility = Visibility.Hidden;
		}

		private void checkBox_Infinito_Visible_Checked(object sender, RoutedEventArgs e)
		{
			label0.Visibility = Visibility.Visible;
		}

		private void checkBox_Infinito_Visible_Unchecked(object sender, RoutedEventArgs e)
		{
			label0.Visibility = Visibility.Hidden;
		}

		private void toggleButtonConjList_Click(object sender, RoutedEventArgs e)
		{
			string[] Conjs = new string[InfRev.Count];

			if (bJaponese)
			{
				// Element 0 is the header row 1 for the current verb column. Rows 3 to Count+1 are
				// read as one block, so with Count 110 the list holds rows 3 to 111.
				Conjs[0] = ExcelAutomation_GetCellValue_G(1, 1) + " " + ExcelAutomation_GetCellValue_G(Question_NumX, 1);
				
				object[,] title = ExcelAutomation_GetColumnValue_G(1, 3, InfRev.Count+1);
				object[,] ans = ExcelAutomation_GetColumnValue_G(Question_NumX, 3, InfRev.Count+1);
				
				// title has one column, so its Length is its row count, and entry i comes from
				// sheet row i+2.
				for(int i = 1; i < title.Length+1; ++i)
				{
					Conjs[i] = (string)title[i, 1] + " " + (string)ans[i, 1];
				}
			}
			else
			{
				Conjs[0] = ExcelAutomation_GetCellValue_G(2, 1) + " " + ExcelAutomation_GetCellValue_G(Question_NumX, 1);
				
				object[,] title = ExcelAutomation_GetColumnValue_G(2, 3, InfRev.Count+1);
				object[,] ans = ExcelAutomation_GetColumnValue_G(Question_NumX, 3, InfRev.Count+1);
				
				for(int i = 1; i < title.Length+1; ++i)
				{
					Conjs[i] = (string)title[i, 1] + " " + (string)ans[i, 1];
					// In Italian mode, rows whose name is "x" and whose answer is blank show
					// nothing.
					if(Conjs[i].Trim() == "x")
					{
						Conjs[i] = "";
					}
				}
			}
			
			ListBox1.ItemsSource = Conjs;
			ListBox1.Visibility = Visibility.Visible;    //リストボックスの表示
			// The toggle button stays hidden while the list is shown. TabCont_MouseEnter hides the
			// list again and brings the button back.
			toggleButtonConjList.Visibility = Visibility.Hidden;
		}

		private void TabCont_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
		{
			ListBox1.Visibility = Visibility.Hidden;    //リストボックスの非表示
			toggleButtonConjList.Visibility = Visibility.Visible;
		}

		private void ListBox1_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			ListBox myListBox = (ListBox)sender;
			if (myListBox.Items.Count != 0)
			{
				// Scrolls the list to the top whenever its visibility changes, so a new list
				// starts from its first entry.
				myListBox.ScrollIntoView(myListBox.Items[0]);
			}
		}

		private void WordNumFrom_comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
		}

		//1行目の不定詞を読み込み、コンボボックスに登録する
		private void WordNumFrom_comboBox_Loaded(object sender, RoutedEventArgs e)
		{
			System.Windows.Controls.ComboBox myComboBox = (System.Windows.Controls.ComboBox)sender;
			// Begins from the sheet's full column count, then reads row 1 from column 3 onward.
			COLUMNMAX = excelWorksheet_G.Columns.EntireColumn.Count - 1;

			object[,] Row_s = ExcelAutomation_GetRowValue_G(3, COLUMNMAX + 1, 1);
			InfinitoRow_s = new string[COLUMNMAX];

			int i = 1;
			// Row_s[1,i] is column i+2, and reading stops at the first empty cell. With 40
			// infinitives the loop ends at i = 41, COLUMNMAX becomes 41 and InfinitoRow_s keeps 40
			// entries.
			for (; i < COLUMNMAX; ++i)
			{
				if (Row_s[1, i] == null)
				{
					break;
				}
				InfinitoRow_s[i - 1] = Row_s[1, i];
			}
			COLUMNMAX = i;
			Array.Resize<object>(ref InfinitoRow_s, i - 1);

			// Only the first n infinitives, where n is the word-count box, are offered. Both combo
			// boxes share the same array.
			string[] Items_s = new string[int.Parse(textBox_MaxParola.Text)];
			for (int j = 0; j < int.Parse(textBox_MaxParola.Text); ++j)
			{
				Items_s[j] = (string)InfinitoRow_s[j];
			}

			myComboBox.ItemsSource = Items_s;
			WordNumTo_comboBox.ItemsSource = Items_s;
			myComboBox.SelectedIndex = 0;
		}

		private void WordNumTo_comboBox_Loaded(object sender, RoutedEventArgs e)
		{
			System.Windows.Controls.ComboBox myComboBox = (System.Windows.Controls.ComboBox)sender;
			// Preselects the 24th infinitive when there are enough items, so the range spans the
			// first 24 words.
			if (InfinitoRow_s != null && myComboBox.Items.Count > 23)
			{
				myComboBox.SelectedIndex = 23;
			}
		}

		//	リストボックスの最大登録数の変更要求が来る
		private void textBox_MaxParola_TextChanged(object sender, TextChangedEventArgs e)
		{
			//入力値の検証　ここから
			TextBox myTextBox = (TextBox)sender;
			int textBox_int;
			if (!int.TryParse(myTextBox.Text, out textBox_int))
			{
				// An empty box counts as 1. Any other text that is not a number shows a message
				// and changes nothing.
				if (myTextBox.Text == "") {
					textBox_int = 1;
				}
				else
				{
					MessageBox.Show("単語登録数が間違っています。\n数字を入れ下さい。\nPlease input number.", " ", mbB, mbI, mbR, mbO);
					return;
				}
			}
			// The allowed count runs from 1 to the number of infinitives (COLUMNMAX-1). A 0 is
			// reset to "1", which raises this event again with a valid value.
			if (textBox_int < 1 || COLUMNMAX - 1 < textBox_int)
			{
				if (bJaponese)
				{
					MessageBox.Show("単語登録数が間違っています。\n 1 ～ " + (COLUMNMAX - 1) + "の範囲で入力して下さい。", " ", mbB, mbI, mbR, mbO);
				}
				else
				{
					MessageBox.Show("The input number is wrong.\nThe range from 1 to " + (COLUMNMAX - 1) + " is permitted.", " ", mbB, mbI, mbR, mbO);
				}
				if (textBox_int == 0)
				{
					myTextBox.Text = "1";
				}
				return;
			}
			//入力値の検証　ここまで

			if (WordNumFrom_comboBox.Items.Count > 0 && WordNumTo_comboBox.Items.Count > 0)
			{
				int boxL;
				int iL;

				WordNumFrom_comboBox.ItemsSource = null;
				WordNumTo_comboBox.ItemsSource = null;
				boxL = WordNumFrom_comboBox.Items.Count;
				for (iL = 0; iL < boxL; ++iL)
				{
					WordNumTo_comboBox.Items.RemoveAt(0);
					WordNumFrom_comboBox.Items.RemoveAt(0);
				}

				for (int i = 0; i < textBox_int; ++i)
				{
					WordNumFrom_comboBox.Items.Add(InfinitoRow_s[i]);
					WordNumTo_comboBox.Items.Add(InfinitoRow_s[i]);
				}
			}
		}


		public int ExcelVer()	//Excelバージョンの判別に使う関数。
		{
			int i = 0;
			// A missing ProgID means Excel is not installed, and 0 tells the constructor to exit.
			if (Type.GetTypeFromProgID("Excel.Application") == null)
			{
				return i;
			}

			Type excelType = Type.GetTypeFromProgID("Excel.Application");

			if (Activator.CreateInstance(excelType) == null)
			{
				return i;
			}
			object excelAppObject = Activator.CreateInstance(excelType);
			// Version is read late-bound from a fresh instance. Strings not in the list fall back
			// to their leading number, so "16.0" gives 16.
			object excelVersion =
				excelAppObject.GetType().InvokeMember("Version", System.Reflection.BindingFlags.GetProperty,
				null, excelAppObject, null);
			string excelVer = excelVersion.ToString();
			//Microcoft Excel 2003 11.0
			//Microcoft Excel 2007 12.0
			if ("11.0".Equals(excelVer))
			{
				i = 11;
			}
			else if ("12.0".Equals(excelVer))
			{
				i = 12;
			}
			else if ("14.0".Equals(excelVer))
			{
				i = 14;
			}
			else if ("15.0".Equals(excelVer))
			{
				i = 15;
			}
			else
			{
				int.TryParse(excelVer.Split('.')[0], out i);
			}
			return i;
		}

		//シード値から擬似乱数を導出するメソッド
		public static int Rand(int X)
		{
			// Random with a fixed seed repeats the same sequence, so the same X always gives the
			// same result. The loop bound r.Next(10000) is drawn again on each pass.
			Random rr = new Random(X);
			int j = rr.Next();
			Random r = new Random(j);

			for (int i = 0; i < r.Next(10000); ++i)
			{
				j = r.Next(rr.Next(99999999));
			}
			return j;
		}

		private void button_Help_Click(object sender, RoutedEventArgs e)
		{
			WindowHelp ww = new WindowHelp();
			// The licence controls are set the same way as in the constructor's trial branch, so
			// the help window shows whether a full key was accepted.
			ww.SetWindow1(this);
			if (!button_Licence_IsEnable)
			{
				ww.button_Licence.IsEnabled = false;
				ww.textBlock_ValidLicence.Visibility = Visibility.Visible;
			}
			else
			{
				ww.button_Licence.IsEnabled = true;
				ww.textBlock_ValidLicence.Visibility = Visibility.Hidden;
			}
			ww.ShowDialog();
		}

		private void CheckBox_Giapponese_Loaded(object sender, RoutedEventArgs e)
		{
			CheckBox myCheck = (CheckBox)sender;
			// With no stored choice the checkbox keeps its default. The label methods are called
			// directly because setting IsChecked to its current value raises no Checked or
			// Unchecked event.
			if (Regist.IsExists("Giapponese"))
			{
				if(Regist.GetRegist("APPDATA", "Giapponese") == "1")	//日本語表示の設定を確認
				{
					myCheck.IsChecked = true;
					GiapponeseEspressione();
				}
				else
				{
					myCheck.IsChecked = false;
					nonGiapponeseEspressione();
				}
			}
		}

	}

	
}
