using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;

namespace formLupeSpace
{
    public class clsMousePointWindow
    {
        const int INPUT_MOUSE = 0;
        const int INPUT_KEYBOARD = 1;
        const int INPUT_HARDWARE = 2;
        const int MOUSEEVENTF_MOVE = 0x0001;
        const int MOUSEEVENTF_ABSOLUTE = 0x8000;
        const int MOUSEEVENTF_LEFTDOWN = 0x2;
        const int MOUSEEVENTF_LEFTUP = 0x4;
        const int MOUSEEVENTF_RIGHTDOWN = 0x8;
        const int MOUSEEVENTF_RIGHTUP = 0x0010;
        const int MOUSEEVENTF_MIDDLEDOWN = 0x20;
        const int MOUSEEVENTF_MIDDLEUP = 0x40;
        const int MOUSEEVENTF_WHEEL = 0x800;
        const int WHEEL_DELTA               = 120;
        const int KEYEVENTF_KEYDOWN = 0x0000; //キーを押す
        const int KEYEVENTF_KEYUP = 0x0002; //キーを離す
        const int KEYEVENTF_EXTENDEDKEY = 0x0001; //キーが拡張コードかどうか
        const int VK_SHIFT = 0x10;         // SHIFT key code

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern bool GetCursorPos(out Point lpPoint);

#pragma warning disable CA1401
        [DllImport("USER32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern void SetCursorPos(int X, int Y);
#pragma warning restore CA1401

#pragma warning disable CA1401
        [DllImport("user32.dll")]
        private static extern void SendInput(int nInputs, ref INPUT pInputs, int cbsize);
#pragma warning restore CA1401

        public void mouseRightClick(M_POINT lpPoint)
        {
            INPUT[] input = new INPUT[3];

            input[0].type = INPUT_MOUSE;
            input[0].mi.dwFlags = MOUSEEVENTF_MOVE | MOUSEEVENTF_ABSOLUTE;
            input[0].mi.dx = lpPoint.X.ToInt32() * 65535 / Screen.PrimaryScreen.Bounds.Width;
            input[0].mi.dy = lpPoint.Y.ToInt32() * 65535 / Screen.PrimaryScreen.Bounds.Height;
            input[0].mi.mouseData = 0;
            input[0].mi.dwExtraInfo = 0;
            input[0].mi.time = 0;

            input[1].type = INPUT_MOUSE;
            input[1].mi.dwFlags = MOUSEEVENTF_RIGHTDOWN;
            input[1].mi.dx = 0;
            input[1].mi.dy = 0;
            input[1].mi.mouseData = 0;
            input[1].mi.dwExtraInfo = 0;
            input[1].mi.time = 0;

            input[2].type = INPUT_MOUSE;
            input[2].mi.dwFlags = MOUSEEVENTF_RIGHTUP;
            input[2].mi.dx = 0;
            input[2].mi.dy = 0;
            input[2].mi.mouseData = 0;
            input[2].mi.dwExtraInfo = 0;
            input[2].mi.time = 0;
            SendInput(3, ref input[0], Marshal.SizeOf(input[0]));
            Thread.Sleep(500);
        }
        public void mouseLeftClick(M_POINT lpPoint)
        {
            INPUT[] input = new INPUT[3];

            input[0].type = INPUT_MOUSE;
            input[0].mi.dwFlags = MOUSEEVENTF_MOVE | MOUSEEVENTF_ABSOLUTE;
            input[0].mi.dx = lpPoint.X.ToInt32() * 65535 / Screen.PrimaryScreen.Bounds.Width;
            input[0].mi.dy = lpPoint.Y.ToInt32() * 65535 / Screen.PrimaryScreen.Bounds.Height;
            input[0].mi.mouseData = 0;
            input[0].mi.dwExtraInfo = 0;
            input[0].mi.time = 0;

            input[1].type = INPUT_MOUSE;
            input[1].mi.dwFlags = MOUSEEVENTF_LEFTDOWN;
            input[1].mi.dx = 0;
            input[1].mi.dy = 0;
            input[1].mi.mouseData = 0;
            input[1].mi.dwExtraInfo = 0;
            input[1].mi.time = 0;

            input[2].type = INPUT_MOUSE;
            input[2].mi.dwFlags = MOUSEEVENTF_LEFTUP;
            input[2].mi.dx = 0;
            input[2].mi.dy = 0;
            input[2].mi.mouseData = 0;
            input[2].mi.dwExtraInfo = 0;
            input[2].mi.time = 0;
            SendInput(3, ref input[0], Marshal.SizeOf(input[0]));
            Thread.Sleep(500);
        }
        public void mouseLeftDoubleClick(M_POINT lpPoint)
        {
            INPUT[] input = new INPUT[5];

            input[0].type = INPUT_MOUSE;
            input[0].mi.dwFlags = MOUSEEVENTF_MOVE | MOUSEEVENTF_ABSOLUTE;
            input[0].mi.dx = lpPoint.X.ToInt32() * 65535 / Screen.PrimaryScreen.Bounds.Width;
            input[0].mi.dy = lpPoint.Y.ToInt32() * 65535 / Screen.PrimaryScreen.Bounds.Height;
            input[0].mi.mouseData = 0;
            input[0].mi.dwExtraInfo = 0;
            input[0].mi.time = 0;

            input[1].type = INPUT_MOUSE;
            input[1].mi.dwFlags = MOUSEEVENTF_LEFTDOWN;
            input[1].mi.dx = 0;
            input[1].mi.dy = 0;
            input[1].mi.mouseData = 0;
            input[1].mi.dwExtraInfo = 0;
            input[1].mi.time = 0;

            input[2].type = INPUT_MOUSE;
            input[2].mi.dwFlags = MOUSEEVENTF_LEFTUP;
            input[2].mi.dx = 0;
            input[2].mi.dy = 0;
            input[2].mi.mouseData = 0;
            input[2].mi.dwExtraInfo = 0;
            input[2].mi.time = 0;

            input[3].type = INPUT_MOUSE;
            input[3].mi.dwFlags = MOUSEEVENTF_LEFTDOWN;
            input[3].mi.dx = 0;
            input[3].mi.dy = 0;
            input[3].mi.mouseData = 0;
            input[3].mi.dwExtraInfo = 0;
            input[3].mi.time = 0;

            input[4].type = INPUT_MOUSE;
            input[4].mi.dwFlags = MOUSEEVENTF_LEFTUP;
            input[4].mi.dx = 0;
            input[4].mi.dy = 0;
            input[4].mi.mouseData = 0;
            input[4].mi.dwExtraInfo = 0;
            input[4].mi.time = 0;
            SendInput(5, ref input[0], Marshal.SizeOf(input[0]));
            Thread.Sleep(500);
        }
        public void mouseCenterClick(M_POINT lpPoint)
        {
            INPUT[] input = new INPUT[3];

            //入力動作の元データを生成する
            input[0].type = INPUT_MOUSE;
            input[0].mi.dwFlags = MOUSEEVENTF_MOVE | MOUSEEVENTF_ABSOLUTE;
            input[0].mi.dx = lpPoint.X.ToInt32() * 65535 / Screen.PrimaryScreen.Bounds.Width;
            input[0].mi.dy = lpPoint.Y.ToInt32() * 65535 / Screen.PrimaryScreen.Bounds.Height;
            input[0].mi.mouseData = 0;
            input[0].mi.dwExtraInfo = 0;
            input[0].mi.time = 0;

            //入力動作の元データを生成する
            input[1].type = INPUT_MOUSE;
            input[1].mi.dwFlags = MOUSEEVENTF_MIDDLEDOWN;
            input[1].mi.dx = 0;
            input[1].mi.dy = 0;
            input[1].mi.mouseData = 0;
            input[1].mi.dwExtraInfo = 0;
            input[1].mi.time = 0;

            //入力動作の元データを生成する
            input[2].type = INPUT_MOUSE;
            input[2].mi.dwFlags = MOUSEEVENTF_MIDDLEUP;
            input[2].mi.dx = 0;
            input[2].mi.dy = 0;
            input[2].mi.mouseData = 0;
            input[2].mi.dwExtraInfo = 0;
            input[2].mi.time = 0;
 
            SendInput(3, ref input[0], Marshal.SizeOf(input[0]));

            Thread.Sleep(500);
        }
        public void mouseWheelClick(M_POINT lpPoint)
        {
            INPUT[] input = new INPUT[2];

            //マウスカーソルを指定の座標に移動させる
            //入力動作の元データを生成する
            input[0].type = INPUT_MOUSE;
            input[0].mi.dwFlags = MOUSEEVENTF_MOVE | MOUSEEVENTF_ABSOLUTE;
            input[0].mi.dx = lpPoint.X.ToInt32() * 65535 / Screen.PrimaryScreen.Bounds.Width;
            input[0].mi.dy = lpPoint.Y.ToInt32() * 65535 / Screen.PrimaryScreen.Bounds.Height;
            input[0].mi.mouseData = 0;
            input[0].mi.dwExtraInfo = 0;
            input[0].mi.time = 0;

            //入力動作の元データを生成する
            input[1].type = INPUT_MOUSE;
            input[1].mi.dwFlags = MOUSEEVENTF_WHEEL;
            input[1].mi.dx = 0;
            input[1].mi.dy = 0;
            input[1].mi.mouseData = -WHEEL_DELTA;
            input[1].mi.dwExtraInfo = 0;
            input[1].mi.time = 0;

            // 入力動作の実行
            SendInput(2, ref input[0], Marshal.SizeOf(input[0]));

            Thread.Sleep(500);

            INPUT[] input2 = new INPUT[2];
            input2[0].type = INPUT_MOUSE;
            input2[0].mi.dwFlags = MOUSEEVENTF_WHEEL;
            input2[0].mi.dx = 0;
            input2[0].mi.dy = 0;
            input2[0].mi.mouseData = WHEEL_DELTA;
            input2[0].mi.dwExtraInfo = 0;
            input2[0].mi.time = 0;
 
            SendInput(1, ref input2[0], Marshal.SizeOf(input2[0]));

            Thread.Sleep(500);
        }
        public M_POINT getMousePointWindow(double zoom)
        {
            M_POINT ret = new M_POINT();

            GetCursorPos(out Point p);
            ret.X = (nint)p.X;
            ret.Y = (nint)p.Y;
            Console.WriteLine($"X:{ret.X.ToString()} Y:{ret.Y.ToString()}");

            return ret;
        }

        public struct M_POINT
        {
            public IntPtr X;
            public IntPtr Y;
        }
        private struct KEYBDINPUT
        {
            public Int16 wVk;
            public Int16 wScan;
            public int dwFlags;
            public int time;
            public int dwExtraInfo;
        }
        private struct MOUSEINPUT
        {
            public int dx;
            public int dy;
            public int mouseData;
            public int dwFlags;
            public int time;
            public nint dwExtraInfo;
        }
        private struct HARDWAREINPUT
        {
            public int uMsg;
            public short wParamL;
            public short wParamH;
        };

        // 共用体 (mi, ki, hi) のうち一番大きい mi だけを置く。dwExtraInfo がポインタ幅なので、mi の位置と INPUT の大きさは 32 ビットと 64 ビットで違う
        [StructLayout(LayoutKind.Sequential)]
        private struct INPUT
        {
            public int type;

            public MOUSEINPUT mi;
        };
    }
    public class formLupe : Form
    {
        private double zoom = 2;
        private Point mousePointF = new Point();
        private Point mousePoint = new Point();
        private Bitmap? filebmp = null;
        private string filePath = "Scenery.bmp";
        private bool bFileFlg = false;
        private bool bMouseFlg = false;
        private int nKeijoFlg = 1;

        private System.ComponentModel.IContainer? components;
        private PictureBox picDisp;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem toolStripMenuItem5;
        private ToolStripMenuItem toolStripMenuItem0;
        private ToolStripSeparator sep;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripMenuItem toolStripMenuItem6;
        private ToolStripMenuItem toolStripMenuItem7;
        private ToolStripSeparator sep2;
        private ToolStripMenuItem toolStripMenuItem8;

        public formLupe()
        {
            InitializeComponent();
        }

        private void formLupe_Load(object sender, EventArgs e)
        {
            // ロード
            formResize();
            this.Top = Control.MousePosition.Y - this.Height / 2;
            this.Left = Control.MousePosition.X - this.Width / 2;

            // 画像ファイルを背景とする	
            if (File.Exists(this.filePath) == true)
            {
                try
                {
                    using (Image image = Image.FromFile(this.filePath))
                    {
                        this.filebmp = new Bitmap(image);
                    }
                    this.bFileFlg = true;
                }
                catch
                {
                    this.bFileFlg = false;
                    MessageBox.Show("選択されたファイルは画像ファイルではありません。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            dispLupe();
        }
        private void formResize()
        {
            int h = this.Height;
            int r = h - 20;
            this.SetBounds(this.Left, this.Top, h, h, BoundsSpecified.Size);
            GraphicsPath graphicsPath = new GraphicsPath();
            picDisp.SetBounds(this.Left, this.Top, h, h, BoundsSpecified.Size);
            GraphicsPath graphicsPath2 = new GraphicsPath();
            if (nKeijoFlg == 1)
            {
                BackColor = Color.Blue;
                graphicsPath.AddEllipse(new Rectangle(0, 0, h, h));
                this.Region = new Region(graphicsPath);

                graphicsPath2.AddEllipse(new Rectangle(10, 10, r, r));
                picDisp.Region = new Region(graphicsPath2);
            }
            else if (nKeijoFlg == 2)
            {
                BackColor = Color.Red;
                graphicsPath.AddRectangle(new Rectangle(0, 0, h, h));
                this.Region = new Region(graphicsPath);
                graphicsPath2.AddRectangle(new Rectangle(10, 10, r, r));
                picDisp.Region = new Region(graphicsPath2);
            }
            else if (nKeijoFlg == 3)
            {
                BackColor = Color.Yellow;
                Point center = new Point(h / 2, h / 2);
                // 星の大きさを決めるための半径
                int radius = h / 2;
                // 星型を描画
                Point[] points = new Point[5];
                for (int i = 0; i < 5; ++i)
                {
                    points[i] = new Point(
                    (int)(center.X + radius * Math.Cos((-90 - 144 * i) * Math.PI / 180)),
                    (int)(center.Y + radius * Math.Sin((-90 - 144 * i) * Math.PI / 180))
                );
                }
                graphicsPath.AddPolygon(points);
                this.Region = new Region(graphicsPath);

                // 星の大きさを決めるための半径
                radius = r / 2;
                // 星型を描画
                points = new Point[5];
                for (int i = 0; i < 5; ++i)
                {
                    points[i] = new Point(
                    (int)(center.X + radius * Math.Cos((-90 - 144 * i) * Math.PI / 180)),
                    (int)(center.Y + radius * Math.Sin((-90 - 144 * i) * Math.PI / 180))
                );
                }
                graphicsPath2.AddPolygon(points);
                picDisp.Region = new Region(graphicsPath2);
            }

            graphicsPath2.Dispose();
            graphicsPath.Dispose();
        }
        private void dispLupe()
        {
            int h = this.Height;
            Bitmap? tempBmp = null;

            if (this.bFileFlg == true)
            {
                if (this.filebmp != null)
                {
                    tempBmp = this.filebmp;
                }
            }

            if (this.bFileFlg == false)
            {
                double opacity = this.Opacity;
                this.Opacity = 0;
                Rectangle sumen = Screen.PrimaryScreen.Bounds;
                tempBmp = new Bitmap(sumen.Width, sumen.Height);
                Graphics g = Graphics.FromImage(tempBmp);
                g.CopyFromScreen(new Point(0, 0), new Point(0, 0), tempBmp.Size);
                g.Dispose();
                this.Opacity = opacity;
            }

            Bitmap bmp = new Bitmap(tempBmp.Width, tempBmp.Height);
            Graphics g2 = Graphics.FromImage(bmp);

            int _top = this.Top;
            int _left = this.Left;

            Rectangle r1, r2;
            if (zoom == 0.5)
            {
                _top -= this.Height / 2;
                _left -= this.Width / 2;
                r1 = new Rectangle(_left, _top, h * 2, h * 2);
                r2 = new Rectangle(0, 0, h, h);
            }
            else
            {
                _top += (int)(this.Height / 2 - this.Height / 2 / this.zoom);
                _left += (int)(this.Width / 2 - this.Width / 2 / this.zoom);
                r1 = new Rectangle(_left, _top, h, h);
                r2 = new Rectangle(0, 0, (int)(h * this.zoom), (int)(h * this.zoom));
            }
            g2.DrawImage(tempBmp, r2, r1, GraphicsUnit.Pixel);
            g2.Dispose();
            if (this.bFileFlg == false) tempBmp.Dispose();

            picDisp.Image?.Dispose();
            picDisp.Image = bmp;
            picDisp.Refresh();
        }
        private void formLupe_MouseDown(object? sender, MouseEventArgs e)
        {
            // マウス(ボタンを押した時は、フォーム上のマウス座標を記憶させる) 
            if ((e.Button & MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left)
            {
                this.mousePointF = new Point(e.X, e.Y);
            }
        }
        private void formLupe_MouseUp(object? sender, MouseEventArgs e)
        {
            // マウス(ボタンを離した時は、記憶しておいた座標との差を参照する) 
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                int fHalf = this.Height / 2;
                int fHalfW = this.Width / 2;

                int sa_h = e.Y - this.mousePointF.Y;
                int sa_w = e.X - this.mousePointF.X;
                int riten = 0;
                if (this.mousePointF.X < fHalfW && this.mousePointF.Y < fHalf)
                {
                    sa_h *= -1;
                }
                else if (this.mousePointF.X < fHalfW && this.mousePointF.Y > fHalf)
                {
                    sa_w = e.X - this.mousePointF.X;
                }
                else if (this.mousePointF.X > fHalfW && this.mousePointF.Y < fHalf)
                {
                    sa_h *= -1;
                }
                else if (this.mousePointF.X > fHalfW && this.mousePointF.Y > fHalf)
                {
                    sa_w = e.X - this.mousePointF.X;
                }
                if (sa_h > sa_w)
                {
                    riten = sa_h;
                }
                else
                {
                    riten = sa_w;
                }

                if (Screen.PrimaryScreen.Bounds.Height < this.Height + riten)
                {
                    return;
                }

                if (100 > this.Height + riten)
                {
                    return;
                }

                if (riten != 0)
                {
                    this.Width += riten;
                    this.Height += riten;
                    formResize();
                    dispLupe();
                }
            }
        }
        private void picDisp_MouseDown(object? sender, MouseEventArgs e)
        {
            // マウス(ボタンを押した時は、フォーム上のマウス座標を記憶させる) 
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                this.mousePoint = new Point(e.X, e.Y);
                this.bMouseFlg = true;
            }
        }
        private void picDisp_MouseMove(object? sender, MouseEventArgs e)
        {
            // マウス(ボタンを押下しながら移動中にフォームも追従) 
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                this.bMouseFlg = false;
                this.Left += e.X - this.mousePoint.X;
                this.Top += e.Y - this.mousePoint.Y;

                if ((e.X - this.mousePoint.X) != 0
                 || (e.Y - this.mousePoint.Y) != 0)
                {

                    dispLupe();
                }
            }
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // 拡大メニュークリック
            if (zoom >= 9)
            { //1～9倍まで
                return;
            }
            if (zoom < 1) zoom = 0; //0.5倍の次は1倍
            this.zoom++;
            this.toolStripMenuItem0.Text = $"-- {zoom}倍 --";
            dispLupe();
        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            // 縮小メニュークリック
            if (zoom < 1)
            { //0.5～9倍まで
                return;
            }
            this.zoom--;
            if (zoom <= 0)
            { //0.5,1,2,3,4,5,6,7,8,9倍まで
                zoom = 0.5;
            }
            this.toolStripMenuItem0.Text = $"-- {zoom}倍 --";
            dispLupe();
        }

        private void toolStripMenuItem5_Click(object sender, EventArgs e)
        {
            // アプリケーション終了メニュークリック
            Close();
        }

        private void formLupe_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Alt == true)
            {
                if (e.KeyCode == Keys.U) this.toolStripMenuItem1_Click(sender, e);
                if (e.KeyCode == Keys.D) this.toolStripMenuItem2_Click(sender, e);
                if (e.KeyCode == Keys.E) this.toolStripMenuItem5_Click(sender, e);
            }
        }

        private void toolStripMenuItem0_Click(object sender, EventArgs e)
        {
            // 背景に読み込むファイルを選択
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.Title = "読み込む画像を選択してください。";
            ofd.InitialDirectory = "";	// デスクトップの場合は""を選択する
            ofd.Filter = "BMP files (*.bmp)|*.bmp|JPG files (*.jpg)|*.jpg|PNG files (*.png)|*.png";	// ファイルフィルタの指定
            ofd.FilterIndex = 1;
            ofd.RestoreDirectory = true;

            // ダイアログボックスを表示する
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // OKボタンがクリックされたとき、選択されたファイルを開く
                this.filePath = ofd.FileName;

                // 画像ファイルを背景とする	
                try
                {
                    using (Image image = Image.FromFile(this.filePath))
                    {
                        this.filebmp?.Dispose();
                        this.filebmp = new Bitmap(image);
                    }
                    this.bFileFlg = true;
                }
                catch
                {
                    MessageBox.Show("選択されたファイルは画像ファイルではありません。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.bFileFlg = false;
                }
            }
            else
            {
                this.bFileFlg = false;
            }

            dispLupe();
        }

        private void toolStripMenuItem6_Click(object sender, EventArgs e)
        {
            nKeijoFlg = 1;
            toolStripMenuItem6.Checked = true;
            toolStripMenuItem7.Checked = false;
            toolStripMenuItem8.Checked = false;
            formResize();
            dispLupe();
        }

        private void toolStripMenuItem7_Click(object sender, EventArgs e)
        {
            nKeijoFlg = 2;
            toolStripMenuItem6.Checked = false;
            toolStripMenuItem7.Checked = true;
            toolStripMenuItem8.Checked = false;
            formResize();
            dispLupe();
        }

        private void toolStripMenuItem8_Click(object sender, EventArgs e)
        {
            nKeijoFlg = 3;
            toolStripMenuItem6.Checked = false;
            toolStripMenuItem7.Checked = false;
            toolStripMenuItem8.Checked = true;
            formResize();
            dispLupe();
        }

        private void formLupe_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.filebmp != null)
            {
                this.filebmp.Dispose();
            }
        }

        private void picDisp_MouseClick(object? sender, MouseEventArgs e)
        {
            if (this.bMouseFlg == false)
            {
                return;
            }
            this.bMouseFlg = false;
            this.Visible = false;

            int h_half = picDisp.Height / 2;
            int w_half = picDisp.Width / 2;
            // クリック位置の座標取得
            Point mp = Cursor.Position;

            // ターゲット座標への変換
            Point zp = picDisp.PointToClient(mp);

            if (this.zoom == 0.5)
            {
                zp.X = w_half - (w_half - zp.X) * 2;
                zp.Y = h_half - (h_half - zp.Y) * 2;
            }
            else
            {
                zp.X = w_half - (int)((w_half - zp.X) / this.zoom);
                zp.Y = h_half - (int)((h_half - zp.Y) / this.zoom);
            }
            mp = picDisp.PointToScreen(zp);	// 拡大前の座標参照

            clsMousePointWindow.M_POINT m_point = new clsMousePointWindow.M_POINT();

            m_point.X = (nint)mp.X;
            m_point.Y = (nint)mp.Y;

            clsMousePointWindow clsMouse = new clsMousePointWindow();
            clsMouse.mouseLeftClick(m_point);

            //転写先で左クリック
            this.Visible = true;
        }

        /// <summary> 
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formLupe));
            this.picDisp = new System.Windows.Forms.PictureBox();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem0 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.sep = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.sep2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.picDisp)).BeginInit();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // picDisp
            // 
            this.picDisp.BackColor = System.Drawing.Color.Black;
            this.picDisp.ContextMenuStrip = this.contextMenu;
            this.picDisp.Location = new System.Drawing.Point(1, -1);
            this.picDisp.Name = "picDisp";
            this.picDisp.Size = new System.Drawing.Size(240, 240);
            this.picDisp.TabIndex = 0;
            this.picDisp.TabStop = false;
            this.picDisp.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picDisp_MouseClick);
            this.picDisp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picDisp_MouseDown);
            this.picDisp.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picDisp_MouseMove);
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem0,
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.sep,
            this.toolStripMenuItem3,
            this.sep2,
            this.toolStripMenuItem5});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new System.Drawing.Size(124, 126);
            // 
            // toolStripMenuItem0
            // 
            this.toolStripMenuItem0.Name = "toolStripMenuItem0";
            this.toolStripMenuItem0.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem0.Text = "-- 2倍 --";
            this.toolStripMenuItem0.Click += new System.EventHandler(this.toolStripMenuItem0_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem1.Text = "拡大(&U)";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem2.Text = "縮小(&D)";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // sep
            // 
            this.sep.Name = "sep";
            this.sep.Size = new System.Drawing.Size(120, 6);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem6,
            this.toolStripMenuItem7,
            this.toolStripMenuItem8});
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem3.Text = "形状";
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Checked = true;
            this.toolStripMenuItem6.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(88, 22);
            this.toolStripMenuItem6.Text = "○";
            this.toolStripMenuItem6.Click += new System.EventHandler(this.toolStripMenuItem6_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(88, 22);
            this.toolStripMenuItem7.Text = "□";
            this.toolStripMenuItem7.Click += new System.EventHandler(this.toolStripMenuItem7_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(88, 22);
            this.toolStripMenuItem8.Text = "☆";
            this.toolStripMenuItem8.Click += new System.EventHandler(this.toolStripMenuItem8_Click);
            // 
            // sep2
            // 
            this.sep2.Name = "sep2";
            this.sep2.Size = new System.Drawing.Size(120, 6);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(123, 22);
            this.toolStripMenuItem5.Text = "終了(&E)";
            this.toolStripMenuItem5.Click += new System.EventHandler(this.toolStripMenuItem5_Click);
            // 
            // formLupe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Blue;
            this.ClientSize = new System.Drawing.Size(240, 240);
            this.Controls.Add(this.picDisp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formLupe";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "拡大鏡";
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.formLupe_FormClosed);
            this.Load += new System.EventHandler(this.formLupe_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.formLupe_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.formLupe_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.formLupe_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.picDisp)).EndInit();
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
