/*
 * Drives the magnifier form end to end on a real display. Each test may lay a full-screen Backdrop
 * with a known colour grid under the lens, then creates the lens through Start with the pointer at
 * a fixed spot. It then works the lens through menu clicks, key events, PictureBox mouse handlers
 * invoked by reflection, or real synthetic clicks. Shows checks the drawn picture by comparing
 * three pixels of the PictureBox image against the source scaled about the lens centre. xUnit
 * builds a new instance for each test, so Dispose closes every open form and empties the shared
 * temp folder after each one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using formLupeSpace;
using Xunit;

// Xvfb の上で動かす。窓とマウスは画面に一つなので、テストは順に走らせる。
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class formLupeTests : IDisposable
{
    // キーとフォームのマウスイベントを起こせるレンズ
    class Lupe : formLupe
    {
        /// <summary>
        /// Calls the protected handler directly, so shortcuts are tested without the lens needing
        /// keyboard focus.
        /// </summary>
        public void Key(Keys keys) => OnKeyDown(new KeyEventArgs(keys));
        /// <summary>
        /// Coordinates are in the lens form's client area, and these events reach the form's own
        /// handlers rather than the PictureBox's.
        /// </summary>
        public void RimDown(int x, int y) => OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        public void RimUp(int x, int y) => OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
    }

    // レンズの下に敷く全画面の窓: 模様を見せ、届いたマウス入力を記録する
    class Backdrop : Form
    {
        /// <summary>
        /// Each entry pairs the event kind, with button or wheel delta, with the point converted to
        /// screen coordinates, so assertions compare it directly with where input was sent.
        /// </summary>
        public List<(string what, Point at)> Log = new List<(string, Point)>();
        public Backdrop(Bitmap image)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Bounds = Screen.PrimaryScreen.Bounds;
            BackgroundImage = image;
            MouseDown += (s, e) => Log.Add(($"Down {e.Button}", PointToScreen(e.Location)));
            MouseUp += (s, e) => Log.Add(($"Up {e.Button}", PointToScreen(e.Location)));
            MouseDoubleClick += (s, e) => Log.Add(($"Double {e.Button}", PointToScreen(e.Location)));
            MouseWheel += (s, e) => Log.Add(($"Wheel {e.Delta}", PointToScreen(e.Location)));
            // Showing and then pumping gets the grid painted before any lens captures the screen.
            Show();
            Pump();
        }
    }

    // Mono のファイルダイアログは前に開いたフォルダを覚えるので、フォルダは消さずに使い回す
    readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "formLupe-tests")).FullName;
    /// <summary>
    /// The two grids differ only in blue (255 against 0), so every cell differs between them and a
    /// test can tell which one the lens shows.
    /// </summary>
    readonly Bitmap pattern = Pattern(false);
    readonly Bitmap other = Pattern(true);

    public void Dispose()
    {
        // The list is copied first because disposing a form removes it from Application.OpenForms
        // during the loop.
        foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
        foreach (string file in Directory.GetFiles(this.dir)) File.Delete(file);
    }

    // 40 px 角の升目ごとに色の違う画面大の画像
    static Bitmap Pattern(bool inverted)
    {
        // Red rises 9 per column and green 12 per row; FromArgb accepts at most 255, which holds
        // for columns up to x = 1120 and rows up to y = 840. For example, the cell holding (420,
        // 380) gets red 90 and green 108.
        Rectangle screen = Screen.PrimaryScreen.Bounds;
        Bitmap bmp = new Bitmap(screen.Width, screen.Height);
        using (Graphics g = Graphics.FromImage(bmp))
            for (int x = 0; x < screen.Width; x += 40)
                for (int y = 0; y < screen.Height; y += 40)
                    using (Brush b = new SolidBrush(Color.FromArgb(x / 40 * 9, y / 40 * 12, inverted ? 0 : 255)))
                        g.FillRectangle(b, x, y, 40, 40);
        return bmp;
    }

    /// <summary>
    /// Runs the message loop for about ms milliseconds so paints, timers and queued input get
    /// handled; the short sleep keeps the loop from spinning.
    /// </summary>
    static void Pump(int ms = 300)
    {
        DateTime end = DateTime.Now.AddMilliseconds(ms);
        while (DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    // Main と同じくレンズを作って表示する。マウスは升目の中心 (420, 380) に置く。
    Lupe Start(Bitmap? scenery = null, string? garbage = null)
    {
        // Both arguments write the same name, and Dispose deletes it after each test, so a test
        // that passes neither starts with no Scenery.bmp.
        if (scenery != null) scenery.Save(Path.Combine(this.dir, "Scenery.bmp"));
        if (garbage != null) File.WriteAllText(Path.Combine(this.dir, "Scenery.bmp"), garbage);
        Directory.SetCurrentDirectory(this.dir);
        // The pointer is placed and given time to settle before the lens is constructed, because
        // the lens is expected to open centred on it.
        Cursor.Position = new Point(420, 380);
        Pump(100);
        Lupe f = new Lupe();
        f.Show();
        Pump();
        return f;
    }

    /// <summary>
    /// Assumes the PictureBox is the form's first control and carries the context menu.
    /// </summary>
    static PictureBox Pic(formLupe f) => (PictureBox)f.Controls[0];
    static ToolStripItemCollection Menu(formLupe f) => Pic(f).ContextMenuStrip.Items;
    // 絵 (PictureBox) のマウスイベントを起こす Control のメソッド
    static MethodInfo Raise(string name) => typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);
    /// <summary>
    /// Menu entry 4 is a submenu of three shape items; index 0 is the one checked at start.
    /// </summary>
    static ToolStripMenuItem Shape(formLupe f, int i) => (ToolStripMenuItem)((ToolStripMenuItem)Menu(f)[4]).DropDownItems[i];

    // レンズの絵が src をレンズの中心の周りで zoom 倍にしたものか (中心と、その斜め ±30 px の升目の色で見る)
    static bool Shows(formLupe f, Bitmap src, double zoom)
    {
        // Treats (half, half) of the image as the lens centre, which assumes a square lens whose
        // picture starts at the form's corner. At zoom 2 the image pixel 60 px right and down of
        // centre must equal the screen pixel 30 px right and down. Offsets of ±30 cross into
        // neighbouring 40 px cells, so a wrong zoom or position usually fails.
        int half = f.Height / 2;
        Bitmap img = (Bitmap)Pic(f).Image;
        return new[] { -30, 0, 30 }.All(d =>
            img.GetPixel(half + (int)(d * zoom), half + (int)(d * zoom)).ToArgb()
            == src.GetPixel(f.Left + half + d, f.Top + half + d).ToArgb());
    }

    // 次に開くモーダルのダイアログ (MessageBox, OpenFileDialog) を見つけたら act を呼ぶ。見出しを返す。
    // Mono のファイルダイアログは縮小画像を作っている間にボタンを押されると固まるので、それには 1 秒おく。
    static List<string> OnDialog(Action<Form> act)
    {
        List<string> seen = new List<string>();
        int ticks = 0;
        // A WinForms timer ticks on the UI thread even inside ShowDialog's nested loop, so it can
        // answer a dialog opened after this returns.
        System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 };
        t.Tick += (s, e) =>
        {
            Form? d = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal);
            // A dialog with a ComboBox (the file dialog) is passed over until the tenth tick,
            // about one second, while a MessageBox is handled on the first tick.
            if (d == null || (d.Controls.OfType<ComboBox>().Any() && ++ticks < 10)) return;
            // The timer is disposed before act runs, so an OnDialog nested in act arms a fresh
            // watcher without this one firing again.
            t.Dispose();
            seen.Add(d.Text);
            act(d);
        };
        t.Start();
        // The list fills only when the tick handles a dialog, so callers read it after pumping.
        return seen;
    }

    static void ChooseFile(Form dialog, string path)
    {
        // Takes the plain ComboBox, of exact type, whose text is empty as the file-name box, then
        // fills in the full path and presses the accept button.
        dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.Text == "").Text = path;
        ((Button)dialog.AcceptButton).PerformClick();
    }

    [Fact]
    public void StartOpensRoundTopMostLensCentredOnPointerShowingScreenAtTwice()
    {
        new Backdrop(this.pattern);
        Lupe f = Start();

        Assert.Equal(FormBorderStyle.None, f.FormBorderStyle);
        Assert.True(f.TopMost);
        Assert.Equal(new Point(420, 380), new Point(f.Left + f.Width / 2, f.Top + f.Height / 2));
        Assert.Equal(Color.Blue, f.BackColor);
        Assert.True(Shape(f, 0).Checked);
        // Menu item 0 both shows the current zoom and, when clicked, opens the background-image
        // dialog.
        Assert.Equal("-- 2倍 --", Menu(f)[0].Text);
        // Without Scenery.bmp the lens magnifies the screen, which here is the Backdrop's grid.
        Assert.True(Shows(f, this.pattern, 2));
    }

    [Fact]
    public void SceneryBmpInWorkingDirectoryIsTheSource()
    {
        new Backdrop(this.other);
        Lupe f = Start(this.pattern);

        Assert.True(Shows(f, this.pattern, 2));
        // The Backdrop shows the other grid, so this proves the picture came from the file.
        Assert.False(Shows(f, this.other, 2));
    }

    [Fact]
    public void NotAnImageWarnsAndTheScreenIsUsed()
    {
        new Backdrop(this.pattern);
        // Armed before Start because the warning box appears while the lens is being created.
        List<string> seen = OnDialog(d => d.Close());
        Lupe f = Start(garbage: "not an image");

        Assert.Equal(new[] { "エラー" }, seen);
        Assert.True(Shows(f, this.pattern, 2));

        // 背景画像のメニューで画像でないファイルを選んでも同じ
        string bad = Path.Combine(this.dir, "bad.bmp");
        File.WriteAllText(bad, "not an image");
        List<string> warnings = new List<string>();
        // The outer handler picks the bad file and then arms a second watcher for the warning that
        // follows. Because warnings is reassigned inside the lambda, the assertion reads the list
        // that the inner watcher fills.
        OnDialog(d => { ChooseFile(d, bad); warnings = OnDialog(m => m.Close()); });
        Menu(f)[0].PerformClick();
        Pump();

        Assert.Equal(new[] { "エラー" }, warnings);
        Assert.False(Shows(f, this.pattern, 2));
    }

    [Fact]
    public void ZoomInByMenuAndAltU()
    {
        Lupe f = Start(this.pattern);

        // Each step raises the zoom by one, so one menu click and one Alt+U take it from 2 to 4.
        Menu(f)[1].PerformClick();
        f.Key(Keys.Alt | Keys.U);

        Assert.Equal("-- 4倍 --", Menu(f)[0].Text);
        Assert.True(Shows(f, this.pattern, 4));
    }

    [Fact]
    public void ZoomOutByMenuAndAltD()
    {
        Lupe f = Start(this.pattern);

        Menu(f)[2].PerformClick();
        f.Key(Keys.Alt | Keys.D);

        Assert.Equal("-- 0.5倍 --", Menu(f)[0].Text);
        Assert.True(Shows(f, this.pattern, 0.5));
    }

    [Fact]
    public void ZoomStopsAtNineAndAtHalf()
    {
        Lupe f = Start(this.pattern);

        // Ten steps up from 2 would pass 9, so this checks the upper stop.
        for (int i = 0; i < 10; i++) f.Key(Keys.Alt | Keys.U);
        Assert.Equal("-- 9倍 --", Menu(f)[0].Text);

        // Going down from 9, nine steps reach 0.5 (9 → … → 1 → 0.5), and the last three check the
        // lower stop.
        for (int i = 0; i < 12; i++) f.Key(Keys.Alt | Keys.D);
        Assert.Equal("-- 0.5倍 --", Menu(f)[0].Text);
        Assert.True(Shows(f, this.pattern, 0.5));

        // 0.5 倍の次は 1 倍
        f.Key(Keys.Alt | Keys.U);
        Assert.Equal("-- 1倍 --", Menu(f)[0].Text);
    }

    [Fact]
    public void BackgroundImageFromTheFileDialogAndCancelGoesBackToTheScreen()
    {
        new Backdrop(this.other);
        Lupe f = Start();
        string file = Path.Combine(this.dir, "chosen.bmp");
        this.pattern.Save(file);

        // The chosen file holds the grid while the Backdrop holds the other one, so a match proves
        // the file was loaded.
        List<string> seen = OnDialog(d => ChooseFile(d, file));
        Menu(f)[0].PerformClick();
        Pump();

        Assert.Equal(new[] { "読み込む画像を選択してください。" }, seen);
        Assert.True(Shows(f, this.pattern, 2));

        // Cancelling is expected to return to the screen, whose grid is the other one.
        OnDialog(d => ((Button)d.CancelButton).PerformClick());
        Menu(f)[0].PerformClick();
        Pump();

        Assert.False(Shows(f, this.pattern, 2));
    }

    [Fact]
    public void ShapeMovesTheCheckMarkAndTheRimColour()
    {
        Lupe f = Start(this.pattern);
        int h = f.Height;
        // 角、星の先、円の左端の内側
        Point corner = new Point(2, 2), tip = new Point(h / 2, 8), left = new Point(h / 8, h / 2);
        var shapes = new[]
        {
            (item: 1, colour: Color.Red, corner: true, tip: true, left: true),
            (item: 2, colour: Color.Yellow, corner: false, tip: true, left: false),
            (item: 0, colour: Color.Blue, corner: false, tip: true, left: true),
        };
        foreach (var s in shapes)
        {
            Shape(f, s.item).PerformClick();
            Pump(100);

            // Exactly the clicked item is checked.
            Assert.Equal(new[] { 0, 1, 2 }.Select(i => i == s.item), new[] { 0, 1, 2 }.Select(i => Shape(f, i).Checked));
            Assert.Equal(s.colour, f.BackColor);
            Assert.Equal(s.corner, f.Region.IsVisible(corner));
            Assert.Equal(s.tip, f.Region.IsVisible(tip));
            Assert.Equal(s.left, f.Region.IsVisible(left));
            // The shape changes only the outline and rim colour; the magnified content stays the
            // same.
            Assert.True(Shows(f, this.pattern, 2));
        }
    }

    [Fact]
    public void DragMovesTheLensAndItShowsItsNewPlace()
    {
        Lupe f = Start(this.pattern);
        Point before = f.Location;

        // The handlers are protected, so reflection is used to call them on the PictureBox.
        Raise("OnMouseDown").Invoke(Pic(f), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0) });
        Raise("OnMouseMove").Invoke(Pic(f), new object[] { new MouseEventArgs(MouseButtons.Left, 0, 140, 60, 0) });
        Pump();

        // The move of (+40, −40) from the press point is expected to shift the form by the same
        // amount.
        Assert.Equal(new Point(before.X + 40, before.Y - 40), f.Location);
        Assert.True(Shows(f, this.pattern, 2));
    }

    [Fact]
    public void DraggingOverTheScreenLetsGoOfTheBitmapsOfEachRedraw()
    {
        Lupe f = Start();
        Image shown = Pic(f).Image;
        long before = Process.GetCurrentProcess().WorkingSet64;

        // 1 px ずつ左右に 30 回動かす。描き直すたびに画面大の絵 (1024x768 で 3 MB) を二つ作るので、捨てないと 150 MB を越えて増える
        for (int i = 0; i < 30; i++)
            Raise("OnMouseMove").Invoke(Pic(f), new object[] { new MouseEventArgs(MouseButtons.Left, 0, i % 2 * 2 - 1, 0, 0) });

        // Any member of a disposed GDI+ Bitmap throws ArgumentException, so this shows that the
        // first picture was disposed when it was replaced.
        Assert.Throws<ArgumentException>(() => shown.Width);
        long grown = Process.GetCurrentProcess().WorkingSet64 - before;
        // 60 << 20 is 60 MB; the message reports the growth in MB.
        Assert.True(grown < 60 << 20, $"{grown >> 20} MB");
    }

    [Fact]
    public void RimDragResizesTheLens()
    {
        Lupe f = Start(this.pattern);
        int h = f.Height;

        // The release is 30 px right and 10 px lower than the press, and the lens is expected to
        // grow by 30 while staying square.
        f.RimDown(h - 2, h - 10);
        f.RimUp(h + 28, h);
        Pump();

        Assert.Equal(new Size(h + 30, h + 30), f.Size);
        Assert.Equal(new Size(h + 30, h + 30), Pic(f).Size);
        Assert.True(Shows(f, this.pattern, 2));
    }

    [Fact]
    public void ResizeStaysSquareWithinHundredPixelsAndTheScreenHeight()
    {
        Lupe f = Start(this.pattern);
        int h = f.Height;

        // 左上の縁を上へ引くと大きくなる
        f.RimDown(2, 10);
        f.RimUp(2, -10);
        Assert.Equal(new Size(h + 20, h + 20), f.Size);
        h += 20;

        // 100 px より小さくはならない
        f.RimDown(h - 2, h - 2);
        // A drag that would leave 99 px is expected to keep the size unchanged, not clamp it. The
        // next release reuses the same press point and reaches exactly 100.
        f.RimUp(h - 2 - (h - 99), h - 2 - (h - 99));
        Assert.Equal(new Size(h, h), f.Size);
        f.RimUp(h - 2 - (h - 100), h - 2 - (h - 100));
        Assert.Equal(new Size(100, 100), f.Size);

        // 画面の高さより大きくはならない
        int screen = Screen.PrimaryScreen.Bounds.Height;
        f.RimDown(98, 98);
        // From 100 px, a move of screen − 99 would give screen + 1 and is expected to be refused;
        // screen − 100 gives exactly the screen height.
        f.RimUp(98 + screen - 99, 98);
        Assert.Equal(new Size(100, 100), f.Size);
        f.RimUp(98 + screen - 100, 98);
        Assert.Equal(new Size(screen, screen), f.Size);
    }

    [Fact]
    public void ExitByMenuAndAltEClosesAndDisposesTheImage()
    {
        Lupe f = Start(this.pattern);
        // Reads the private loaded bitmap by reflection so its disposal can be checked after exit.
        Bitmap loaded = (Bitmap)typeof(formLupe).GetField("filebmp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);

        // Menu item 6 exits.
        Menu(f)[6].PerformClick();
        Pump();

        Assert.True(f.IsDisposed);
        Assert.Throws<ArgumentException>(() => loaded.Width);

        Lupe g = Start();
        g.Key(Keys.Alt | Keys.E);
        Pump();
        Assert.True(g.IsDisposed);
    }

    [Fact]
    public void ClickOnTheLensReachesTheWindowBeneathAtTheMagnifiedSpot()
    {
        Backdrop below = new Backdrop(this.pattern);
        Lupe f = Start();
        int half = f.Height / 2;
        Point centre = new Point(f.Left + half, f.Top + half);

        // レンズの中心の右 40 px、下 20 px を本当にクリックする。2 倍なので、その絵は中心の右 20 px、下 10 px の所
        new clsMousePointWindow().mouseLeftClick(new clsMousePointWindow.M_POINT { X = (IntPtr)(centre.X + 40), Y = (IntPtr)(centre.Y + 20) });
        Pump(1500);

        Assert.Equal(new[] { "Down Left", "Up Left" }, below.Log.Select(l => l.what));
        // One pixel of slack allows for rounding in the mapping.
        Assert.All(below.Log, l => Assert.True(Math.Abs(l.at.X - centre.X - 20) <= 1 && Math.Abs(l.at.Y - centre.Y - 10) <= 1, $"{l.at}"));
        Assert.True(f.Visible);
    }

    [Fact]
    public void clsMousePointWindowSendsEachKindOfInputToThePointAndReadsThePointer()
    {
        Backdrop below = new Backdrop(this.pattern);
        // The Backdrop is activated so the synthetic input goes to it.
        below.Activate();
        Point at = new Point(700, 500);
        clsMousePointWindow mouse = new clsMousePointWindow();
        clsMousePointWindow.M_POINT point = new clsMousePointWindow.M_POINT { X = (IntPtr)at.X, Y = (IntPtr)at.Y };
        var inputs = new (Action<clsMousePointWindow.M_POINT> send, string[] seen)[]
        {
            (mouse.mouseRightClick, new[] { "Down Right", "Up Right" }),
            (mouse.mouseLeftClick, new[] { "Down Left", "Up Left" }),
            (mouse.mouseLeftDoubleClick, new[] { "Down Left", "Up Left", "Down Left", "Double Left", "Up Left" }),
            (mouse.mouseCenterClick, new[] { "Down Middle", "Up Middle" }),
            (mouse.mouseWheelClick, new[] { "Wheel -120", "Wheel 120" }),
        };
        foreach (var input in inputs)
        {
            below.Log.Clear();
            input.send(point);
            Pump();

            Assert.Equal(input.seen, below.Log.Select(l => l.what));
            Assert.All(below.Log, l => Assert.Equal(at, l.at));
        }

        StringWriter printed = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured because getMousePointWindow prints the position.
        Console.SetOut(printed);
        clsMousePointWindow.M_POINT pointer = mouse.getMousePointWindow(2);
        Console.SetOut(console);

        // The sends above left the pointer at the target point, so reading it back should give
        // that point.
        Assert.Equal(at, new Point(pointer.X.ToInt32(), pointer.Y.ToInt32()));
        Assert.Equal("X:700 Y:500", printed.ToString().Trim());
    }
}
