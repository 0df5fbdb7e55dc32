/*
 * Holds the rows of a conjugation table and the list that starts with them. Each DataPr row has
 * one text and three parallel groups of six per-person values: the RmN flags, the RmC flags and
 * the RmP brushes. The index suffix 01 to 06 lines up across the three groups. myDataPr is an
 * ObservableCollection of these rows and fills itself with placeholder rows when it is built.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace ItakatuBello
{
    /// <summary>
    /// 活用表の1行（時制名、人称ごとの有効・チェック状態、色）
    /// </summary>
    public class DataPr
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DataPr(string Tx,
            bool RmN01, bool RmN02, bool RmN03, bool RmN04, bool RmN05, bool RmN06,
            bool RmC01, bool RmC02, bool RmC03, bool RmC04, bool RmC05, bool RmC06,
            Brush RmP01, Brush RmP02, Brush RmP03, Brush RmP04, Brush RmP05, Brush RmP06)
        {
            // Each argument is copied into the property of the same name. Callers pass all
            // nineteen values by position, in the order RmN01 to RmN06, RmC01 to RmC06, RmP01 to
            // RmP06, so two swapped bool arguments still compile and silently set the wrong
            // person.
            this.Tx = Tx;
            this.RmN01 = RmN01;
            this.RmN02 = RmN02;
            this.RmN03 = RmN03;
            this.RmN04 = RmN04;
            this.RmN05 = RmN05;
            this.RmN06 = RmN06;
            this.RmC01 = RmC01;
            this.RmC02 = RmC02;
            this.RmC03 = RmC03;
            this.RmC04 = RmC04;
            this.RmC05 = RmC05;
            this.RmC06 = RmC06;
            this.RmP01 = RmP01;
            this.RmP02 = RmP02;
            this.RmP03 = RmP03;
            this.RmP04 = RmP04;
            this.RmP05 = RmP05;
            this.RmP06 = RmP06;
        }
        public string Tx { get; set; }
        /// <summary>
        /// These are plain auto-properties with no change notification, and the collection reports
        /// only added, removed or replaced rows, so a bound view will not see a later change to a
        /// single property.
        /// </summary>
        public bool RmN01 { get; set; }
        public bool RmN02 { get; set; }
        public bool RmN03 { get; set; }
        public bool RmN04 { get; set; }
        public bool RmN05 { get; set; }
        public bool RmN06 { get; set; }
        public bool RmC01 { get; set; }
        public bool RmC02 { get; set; }
        public bool RmC03 { get; set; }
        public bool RmC04 { get; set; }
        public bool RmC05 { get; set; }
        public bool RmC06 { get; set; }
        public Brush RmP01 { get; set; }
        public Brush RmP02 { get; set; }
        public Brush RmP03 { get; set; }
        public Brush RmP04 { get; set; }
        public Brush RmP05 { get; set; }
        public Brush RmP06 { get; set; }
    }

    /// <summary>
    /// 活用表のリスト（Window1.xaml のリソース）。3行で始まり、各タブの Loaded で行数をそろえる
    /// </summary>
    public class myDataPr : ObservableCollection<DataPr>
    {
        public myDataPr()
        {
            // Each placeholder row has a single space as its text, all six RmN flags true, all six
            // RmC flags false and RoyalBlue for every brush.
            for (int i = 0; i < 3; ++i)
            {
                Add(new DataPr(" ", true, true, true, true, true, true, false, false, false, false, false, false, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue, Brushes.RoyalBlue));
            }
        }
    }
}
