/*
 * Drives the application's windows on the test thread as a user would: it pumps the message loop
 * by hand, answers message boxes from a timer and reads private fields by reflection. Each
 * instance points the program's launch and temporary folders at a fresh directory. It puts the
 * Hosts folder first on PATH, so the commands the application starts run from there; the tests
 * expect those commands to append their command lines to the file named by HOSTS_LOG. The update
 * server is played by a python3 http.server process serving files written to disk. Dispose closes
 * every open form before deleting the folder.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using App;
using App.Downloading;
using App.My;
using Microsoft.CSharp;
using Xunit;

// The windows, driven as a user drives them. The update server's host name (updates.example) must lead to this
// machine: .ci/run puts it in /etc/hosts.
public class FormsTests : IDisposable {
	/// <summary>
	/// Resolved four levels above the test binary's folder. It serves both as a PATH entry and as
	/// the folder holding the shutdown program named in myvar.
	/// </summary>
	private static readonly string Hosts = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/hosts"));
	private readonly string _dir = Path.Combine(Path.GetTempPath(), "formstests-" + Guid.NewGuid().ToString("N"));
	private readonly string _log;

	public FormsTests() {
		Directory.CreateDirectory(_dir);
		AppPaths.RepLancementExe = _dir;
		AppPaths.Tempdir = _dir + "/";
		_log = Path.Combine(_dir, "hosts.log");
		Environment.SetEnvironmentVariable("HOSTS_LOG", _log);
		Environment.SetEnvironmentVariable("myvar", Path.Combine(Hosts, "shutdown"));
		// Prepended only once: the process environment outlives each test instance, so PATH would
		// otherwise grow with every test.
		if (!Environment.GetEnvironmentVariable("PATH").StartsWith(Hosts)) {
			Environment.SetEnvironmentVariable("PATH", Hosts + ":" + Environment.GetEnvironmentVariable("PATH"));
		}
	}

	public void Dispose() {
		// Copied to a list first, because disposing a form removes it from Application.OpenForms
		// while the loop runs.
		foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) {
			form.Dispose();
		}
		Directory.Delete(_dir, true);
	}

	/// <summary>
	/// Handles pending window messages every 10 ms until the condition holds or the limit passes
	/// (20 s by default). It then returns one final check, so a success at the last moment still
	/// counts.
	/// </summary>
	private static bool Pump(Func<bool> done, int milliseconds = 20000) {
		Stopwatch watch = Stopwatch.StartNew();
		while (!done() && watch.ElapsedMilliseconds < milliseconds) {
			Application.DoEvents();
			Thread.Sleep(10);
		}
		return done();
	}

	// Answers each message box that opens while the action runs, as a user would; returns "title: text" of each.
	private static List<string> Answer(Action action) {
		List<string> seen = new List<string>();
		// A Windows Forms timer ticks on this thread's message loop, so it keeps firing while a
		// message box runs its own modal loop inside the action.
		System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
		timer.Tick += (sender, e) => {
			// Boxes are recognised by the type name MessageBoxForm, and their text comes from its
			// private msgbox_text field; the accept button stands in for the user's click.
			foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList()) {
				seen.Add(box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
				((Button)box.AcceptButton).PerformClick();
			}
		};
		timer.Start();
		try {
			action();
		} finally {
			timer.Dispose();
		}
		return seen;
	}

	// Serves the files from another process: an HttpListener in the test host makes Mono crash when the host unloads.
	private Server Serve(int port, Dictionary<string, byte[]> files) {
		// Keys are URL paths starting with '/', so root + key is the file path:
		// "/mysvtb/snapshot.xml" lands in www80/mysvtb.
		string root = Path.Combine(_dir, "www" + port);
		foreach (KeyValuePair<string, byte[]> file in files) {
			Directory.CreateDirectory(Path.GetDirectoryName(root + file.Key));
			File.WriteAllBytes(root + file.Key, file.Value);
		}
		// python3's http.server serves the folder given by -d and is bound to loopback only.
		Server server = new Server(Process.Start(new ProcessStartInfo("python3", "-m http.server " + port + " --bind 127.0.0.1 -d " + root) { UseShellExecute = false }));
		// Waits until a TCP connection succeeds, so no request is made before the server listens;
		// after 20 s without one, the test fails.
		Assert.True(Pump(() => {
			try {
				using (new TcpClient("127.0.0.1", port)) {
					return true;
				}
			} catch (SocketException) {
				return false;
			}
		}));
		return server;
	}

	/// <summary>
	/// Kills and reaps the server process when its using block ends, which frees the port for the
	/// next Serve on it.
	/// </summary>
	private sealed class Server : IDisposable {
		private readonly Process _process;

		public Server(Process process) {
			_process = process;
		}

		public void Dispose() {
			_process.Kill();
			_process.WaitForExit();
			_process.Dispose();
		}
	}

	/// <summary>
	/// Builds the two files the update check fetches: snapshot.xml, naming the version and the
	/// installer page, and the installer at the path that page names.
	/// </summary>
	private static Dictionary<string, byte[]> Snapshot(string version, byte[] installer) {
		string xml = "<mysvtb><snapshot><version>" + version + "</version><changes>Corrections</changes><date>2026-12-01</date>" +
			"<icon></icon><webpage>http://updates.example/mysvtb/mysvtb.exe</webpage></snapshot></mysvtb>";
		return new Dictionary<string, byte[]> { { "/mysvtb/snapshot.xml", Encoding.UTF8.GetBytes(xml) }, { "/mysvtb/mysvtb.exe", installer } };
	}

	private static void Click(Control form, string name) {
		((Button)form.Controls.Find(name, true).Single()).PerformClick();
	}

	/// <summary>
	/// Calls the protected Control.OnClick by reflection, because labels and picture boxes offer no
	/// PerformClick.
	/// </summary>
	private static void ClickLabel(Control control) {
		typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
	}

	private string Log() {
		return File.Exists(_log) ? File.ReadAllText(_log) : "";
	}

	[Fact]
	public void Start_MainWindowListsANewlyInstalledProgram() {
		// The launch folder is new and empty, so the list starts empty; an empty file with the
		// .exe extension is enough to be listed after a reload.
		MainWindow main = AppForms.Forms.My7Icon;
		Assert.Empty(main.ListeProgrammes.Items);
		Directory.CreateDirectory(Path.Combine(_dir, "Horloge"));
		File.WriteAllText(Path.Combine(_dir, "Horloge", "Horloge.exe"), "");
		main.ReloadProgramList();
		Assert.Equal(new[] { "Horloge" }, main.ListeProgrammes.Items.Cast<string>());
	}

	[Fact]
	public void MainWindow_EachButtonOpensItsWindow_TheStoreHidesItUntilClosed() {
		MainWindow main = AppForms.Forms.My7Icon;
		main.Show();
		main.BoutonAPropos.PerformClick();
		Assert.True(AppForms.Forms.AProposDe.Visible);
		main.BoutonBoutique.PerformClick();
		Assert.False(main.Visible);
		Application.OpenForms.OfType<UpdateForm>().Single().Close();
		Assert.True(main.Visible);
		main.BoutonImprimer.PerformClick();
		Assert.Single(Application.OpenForms.OfType<PrintPreviewForm>());
		main.BoutonExtinction.PerformClick();
		CountdownForm countdown = Application.OpenForms.OfType<CountdownForm>().Single();
		// CommandLink1 on the countdown disposes only that window and leaves the main one running.
		Click(countdown, "CommandLink1");
		Assert.True(countdown.IsDisposed);
		Assert.False(main.IsDisposed);
	}

	[Fact]
	public void About_NewerVersion_DownloadsAndStartsTheInstaller_ThenClosesTheWindows() {
		string marker = Path.Combine(_dir, "installed");
		// Compiles a tiny installer at run time whose only effect is to write a marker file, so
		// the test can see that it was started.
		CompilerParameters parameters = new CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(_dir, "installer.exe") };
		CompilerResults compiled = new CSharpCodeProvider().CompileAssemblyFromSource(parameters,
			"class Installer { static void Main() { System.IO.File.WriteAllText(@\"" + marker + "\", \"ok\"); } }");
		Assert.Empty(compiled.Errors);
		MainWindow main = AppForms.Forms.My7Icon;
		main.Show();
		SplashForm about = AppForms.Forms.AProposDe;
		about.Show();
		// Before the local version as text, after it as a number.
		string newer = (AppForms.Application.Info.Version.Major * 10) + ".0";
		using (Serve(80, Snapshot(newer, File.ReadAllBytes(parameters.OutputAssembly)))) {
			// Messages are compared by title only, the text before the first colon.
			List<string> messages = Answer(() => about.CommandLink1.PerformClick());
			Assert.Equal(new[] { "Aucune mise à jour", "Installation" }, messages.Select(m => m.Split(':')[0]));
		}
		// The installer is saved under AppPaths.Tempdir, named after the last part of the page
		// path in the snapshot.
		Assert.True(File.Exists(AppPaths.Tempdir + "mysvtb.exe"));
		// Pumped because the installer runs as a separate process and writes its marker some time
		// later.
		Assert.True(Pump(() => File.Exists(marker)));
		Assert.True(about.IsDisposed);
		Assert.True(main.IsDisposed);
	}

	[Fact]
	public void About_SameOrOlderVersionOrServerDown_ShowsItsMessage() {
		SplashForm about = AppForms.Forms.AProposDe;
		about.Show();
		// ToString(2) gives "major.minor", the same version the program reports, which counts as
		// no update.
		using (Serve(80, Snapshot(AppForms.Application.Info.Version.ToString(2), new byte[0]))) {
			Assert.Equal("Aucune mise à jour", Assert.Single(Answer(() => about.CommandLink1.PerformClick())).Split(':')[0]);
		}
		// "0.1" is treated as older than the local version, which gives the error box with its
		// two-line explanation.
		using (Serve(80, Snapshot("0.1", new byte[0]))) {
			Assert.Equal(new[] { "Échec: Une erreur s'est produite" + Environment.NewLine + Environment.NewLine +
				"La version distante est plus ancienne que la version locale!?" }, Answer(() => about.CommandLink1.PerformClick()));
		}
		// None of these cases downloads the installer.
		Assert.False(File.Exists(AppPaths.Tempdir + "mysvtb.exe"));
		// With no server on port 80, the check fails and exactly one box appears, ending with the
		// failure text.
		List<string> down = Answer(() => about.CommandLink1.PerformClick());
		Assert.Single(down);
		Assert.EndsWith("Impossible de vérifier les mises à jour.", down[0]);
	}

	[Fact]
	public void About_FacebookPanelAndDonationPicture_OpenTheirPagesInTheBrowser() {
		SplashForm about = AppForms.Forms.AProposDe;
		about.Show();
		ClickLabel(about.ThemedLabel2);
		ClickLabel(about.PictureBox3);
		// Every logged line ends with a newline, so more than two pieces after splitting means
		// both clicks have finished logging.
		Assert.True(Pump(() => Log().Split('\n').Length > 2));
		// Sorted because the two opener processes may finish and write in either order.
		Assert.Equal(new[] { "xdg-open https://www.facebook.com/SampleProductPage", "xdg-open https://www.patreon.com/SampleAuthor" },
			Log().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).OrderBy(l => l));
	}

	[Fact]
	public void Store_DownloadQueue_DownloadsInTurn_ReportingOnTheWindowThread() {
		// Binding to port 0 lets the system choose a free port, which is released again for the
		// server to take.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Random random = new Random(3);
		byte[] first = new byte[400000], second = new byte[250000];
		random.NextBytes(first);
		random.NextBytes(second);
		using (Form window = new Form())
		using (Serve(port, new Dictionary<string, byte[]> { { "/a.zip", first }, { "/b.zip", second } })) {
			// Reading Handle creates the window on this thread, so its synchronization context is
			// in place when the downloads start and their events can be brought back here.
			IntPtr handle = window.Handle;
			int thread = Thread.CurrentThread.ManagedThreadId;
			List<string> events = new List<string>();
			DownloadQueue queue = new DownloadQueue();
			// Events raised on any other thread are recorded under a different label, which breaks
			// the expected sequence.
			queue.Percentage += (file, percent, fraction) => events.Add((Thread.CurrentThread.ManagedThreadId == thread ? "% " : "other thread ") + Path.GetFileName(file));
			queue.CompletedFile += file => events.Add("done " + Path.GetFileName(file));
			queue.CompletedQueue += () => events.Add("queue");
			queue.EnqueueDownload("http://127.0.0.1:" + port + "/a.zip", Path.Combine(_dir, "a.zip"));
			queue.EnqueueDownload("http://127.0.0.1:" + port + "/b.zip", Path.Combine(_dir, "b.zip"));
			queue.StartQueue();
			Assert.True(Pump(() => events.Contains("queue")));
			// Progress fires many times per file, so repeated neighbours are collapsed. Each file
			// must report and finish before the next starts, and the queue event must come last,
			// once.
			Assert.Equal(new[] { "% a.zip", "done a.zip", "% b.zip", "done b.zip", "queue" }, events.Where((e, i) => i == 0 || events[i - 1] != e));
			Assert.Equal(first, File.ReadAllBytes(Path.Combine(_dir, "a.zip")));
			Assert.Equal(second, File.ReadAllBytes(Path.Combine(_dir, "b.zip")));
		}
	}

	[Fact]
	public void Print_ALongTextIsPrintedPageByPage_TheOtherButtonCloses() {
		PrintPreviewForm form = new PrintPreviewForm();
		form.Show();
		Assert.NotEmpty(form.TextBox1.Text);
		// 400 lines are far more than one page holds, so printing must span several pages.
		form.TextBox1.Text = string.Join(Environment.NewLine, Enumerable.Range(1, 400).Select(i => "Ligne " + i));
		PreviewPrintController preview = new PreviewPrintController();
		// A PreviewPrintController renders the pages in memory instead of sending them to a
		// printer, so they can be counted afterwards.
		form.PrintDocument1.PrintController = preview;
		Click(form, "CommandLink1");
		Assert.InRange(preview.GetPreviewPageInfo().Length, 2, 20);
		Click(form, "CommandLink2");
		Assert.True(form.IsDisposed);
	}

	[Fact]
	public void Countdown_AtZeroOrOnTheSecondButton_ClosesTheMainWindowAndShutsDown() {
		MainWindow main = AppForms.Forms.My7Icon;
		main.Show();
		CountdownForm countdown = new CountdownForm();
		countdown.Show();
		// CommandLink2 closes the main window at once and runs shutdown, whose command line the
		// Hosts folder logs.
		Click(countdown, "CommandLink2");
		Assert.True(main.IsDisposed);
		Assert.True(Pump(() => Log() == "shutdown -d u:5:5\n"));

		main = AppForms.Forms.My7Icon;
		main.Show();
		countdown = new CountdownForm();
		countdown.Show();
		// The title counts down once a second from 00:01:00, so three seconds are enough to see
		// the first tick.
		Assert.True(Pump(() => countdown.Text != "Extinction imminente : 00:01:00", 3000));
		Assert.Equal("Extinction imminente : 00:00:59", countdown.Text);
		FieldInfo rebours = typeof(CountdownForm).GetField("Rebours", BindingFlags.NonPublic | BindingFlags.Instance);
		// Rebours is a private DateTime whose time of day is the remaining time. Keeping its date
		// and setting 2 seconds brings the countdown near zero without waiting a minute.
		rebours.SetValue(countdown, ((DateTime)rebours.GetValue(countdown)).Date.AddSeconds(2));
		Assert.True(Pump(() => countdown.IsDisposed, 10000));
		Assert.True(main.IsDisposed);
		// The log now holds two identical lines, one for each shutdown.
		Assert.True(Pump(() => Log() == "shutdown -d u:5:5\nshutdown -d u:5:5\n"));
	}
}
