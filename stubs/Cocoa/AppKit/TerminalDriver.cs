// Stands in for the person at the screen, keyboard and mouse of a Cocoa app: lines typed in the terminal
// are run, one by one, on the main loop. The lines:
//
//   list                  the open windows, each with its controls and their values (tables with their rows)
//   set W.C TEXT          type TEXT into control C of window W and end editing: a text field or search
//                         field takes the text, a combo box selects the item with that text, a check box
//                         takes on or off, a slider a number
//   act W SELECTOR [C]    send the action SELECTOR (its [Action]/[Export] selector, e.g. LoginButtonOnClick:,
//                         or its method name) to W's controller, from control C, as a click on C does;
//                         W = app sends it to the application delegate, as a menu item does
//                         when W's controller has no such method, C itself gets it (e.g. mouseDown:,
//                         a click on a view); else, when SELECTOR names a segue of W in the storyboard
//                         (e.g. act LoginController ShowServerSetting ServerButton), its destination opens
//   select W.C ROWS       select rows of table C: 0, 2,5 or none (the table's delegate hears of it)
//   scroll W.C FRACTION   scroll table C to FRACTION (0 to 1) of its height
//   close W               close window W, as its close button does
//   key CODE              press a key (36 is Return); the app's key monitors see it
//   answer [N]            press button N (1, the first, when left out) of the open alert
//   quit                  quit, as the Dock's Quit does (the core Quit Apple event); end of input does too
//   help                  these lines
//
// W is the [Register] name of the window's controller (LoginController, MainViewController, ...), C an
// [Outlet] property name of that controller or the identifier of a view in that window; both are
// matched without regard to case. While an alert is open, only "answer" and "list" are taken.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    internal static class TerminalDriver
    {
        private const string Help =
            "list | set W.C TEXT | act W SELECTOR [C] | select W.C ROWS | scroll W.C FRACTION | close W | key CODE | answer [N] | quit";

        public static void Start()
        {
            Console.WriteLine($"Commands: {Help}");
            new Thread(ReadLines) { IsBackground = true, Name = "Terminal" }.Start();
        }

        private static void ReadLines()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var text = line;
                MainLoop.Instance.Post(_ => Execute(text), null);
            }
            MainLoop.Instance.Post(_ => Quit(), null);
        }

        private static void Execute(string line)
        {
            var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            if (parts.Length == 0)
            {
                return;
            }
            var command = parts[0].ToLowerInvariant();
            var target = parts.Length > 1 ? parts[1] : string.Empty;
            var rest = parts.Length > 2 ? parts[2] : string.Empty;
            if (NSAlert.Current != null && command != "answer" && command != "list")
            {
                Console.WriteLine($"? an alert is open: answer it first. {NSAlert.Current}");
                return;
            }
            switch (command)
            {
                case "list":
                    List();
                    break;
                case "set":
                    Set(target, rest);
                    break;
                case "act":
                    Act(target, rest);
                    break;
                case "select":
                    Select(target, rest);
                    break;
                case "scroll":
                    Scroll(target, rest);
                    break;
                case "close":
                    FindWindow(target)?.Close();
                    break;
                case "key":
                    if (ushort.TryParse(target, out var keyCode))
                    {
                        NSEvent.KeyDown(keyCode);
                    }
                    else
                    {
                        Console.WriteLine("? key takes a key code, e.g. key 36");
                    }
                    break;
                case "answer":
                    Answer(target);
                    break;
                case "quit":
                    Quit();
                    break;
                default:
                    Console.WriteLine(Help);
                    break;
            }
        }

        private static void List()
        {
            foreach (var window in NSApplication.SharedApplication.Windows)
            {
                var title = string.IsNullOrEmpty(window.Title) ? string.Empty : $" \"{window.Title}\"";
                Console.WriteLine($"{WindowName(window)}{title}{(window.IsVisible ? string.Empty : " (hidden)")}");
                var controller = window.ContentViewController;
                var names = controller.Outlets().Where(o => o.Control != null).ToDictionary(o => o.Control, o => o.Name);
                foreach (var view in controller.View.Subviews)
                {
                    Describe(view, names, "  ");
                }
            }
            if (NSAlert.Current != null)
            {
                Console.WriteLine(NSAlert.Current);
            }
        }

        /// <summary>
        /// One line for the view, then its rows or the views inside it. A scroll view without a name stands
        /// for what it shows; a view without a name, value or content is left out.
        /// </summary>
        private static void Describe(NSView view, Dictionary<NSView, string> names, string indent)
        {
            var name = names.TryGetValue(view, out var outletName) ? outletName : view.Identifier;
            if (view is NSScrollView scrollView && name == null)
            {
                if (scrollView.DocumentView != null)
                {
                    Describe(scrollView.DocumentView, names, indent);
                }
                return;
            }
            var table = view as NSTableView ?? (view as NSScrollView)?.DocumentView as NSTableView;
            var children = Children(view);
            var value = Value(view);
            if (name == null && value == null && children.Length == 0)
            {
                return;
            }
            Console.WriteLine($"{indent}{name ?? "-"} ({view.GetType().Name}){(value == null ? string.Empty : " " + value)}{Flags(view)}");
            if (table != null)
            {
                Rows(table, indent + "  ");
            }
            foreach (var child in children)
            {
                Describe(child, names, indent + "  ");
            }
        }

        private static NSView[] Children(NSView view)
        {
            switch (view)
            {
                case NSControl _:
                    return new NSView[0];
                case NSScrollView scrollView:
                    return scrollView.DocumentView == null || scrollView.DocumentView is NSTableView || scrollView.DocumentView is NSTextView
                        ? new NSView[0]
                        : scrollView.DocumentView.Subviews;
                default:
                    return view.Subviews;
            }
        }

        private static string Value(NSView view)
        {
            switch (view)
            {
                case NSButton button:
                    return $"\"{button.Title}\" {(button.State == NSCellStateValue.On ? "on" : "off")}";
                case NSSecureTextField secureField:
                    return $"\"{new string('*', secureField.StringValue.Length)}\"";
                case NSComboBox comboBox:
                    return $"\"{comboBox.StringValue}\" of [{string.Join(", ", comboBox.Items)}]";
                case NSTextField field:
                    return $"\"{field.StringValue}\"{(field.TextColor == null ? string.Empty : " " + field.TextColor)}";
                case NSImageView imageView:
                    return imageView.Image == null ? "no image"
                        : imageView.Image.Name != null ? $"image '{imageView.Image.Name}'" : $"image of {imageView.Image.Bytes.Length} bytes";
                case NSTableView table:
                    return $"{table.RowCount} rows, selected [{string.Join(",", table.SelectedRows)}]";
                case NSControl control:
                    return control.StringValue;
                case NSTabView tabView:
                    return "tabs " + string.Join(", ", tabView.Items.Select(i => i == tabView.Selected ? $"[{i.Label}]" : i.Label));
                case NSTextView textView:
                    return $"\"{textView.Value}\"";
                case NSScrollView scrollView when scrollView.DocumentView is NSTextView || scrollView.DocumentView is NSTableView:
                    return Value(scrollView.DocumentView);
                default:
                    return null;
            }
        }

        private static string Flags(NSView view)
        {
            var flags = string.Empty;
            if (view.Hidden)
            {
                flags += " hidden";
            }
            if (view is NSControl control && !control.Enabled)
            {
                flags += " disabled";
            }
            if (view is NSTextField field && !field.Editable || view is NSTextView textView && !textView.Editable)
            {
                flags += " read-only";
            }
            return flags;
        }

        /// <summary>
        /// A line a row, selected ones marked with *, the text of each column's cell (and its picture).
        /// </summary>
        private static void Rows(NSTableView table, string indent)
        {
            var columnCount = table.TableColumns().Length;
            if (columnCount == 0 && table.RowCount > 0)
            {
                Console.WriteLine($"{indent}(no columns)");
                return;
            }
            var selected = table.SelectedRows.ToArray();
            for (nint row = 0; row < table.RowCount; row++)
            {
                var cells = Enumerable.Range(0, columnCount).Select(column => CellText(table.GetView(column, row, false)));
                Console.WriteLine($"{indent}{(selected.Contains((nuint)row) ? "*" : " ")}{row}: {string.Join(" | ", cells)}");
            }
        }

        private static string CellText(NSView view)
        {
            var text = view is NSTableCellView cellView ? cellView.TextField?.StringValue : (view as NSTextField)?.StringValue;
            var picture = view?.Subviews.OfType<NSImageView>().FirstOrDefault();
            return (string.IsNullOrEmpty(text) ? view?.Identifier ?? string.Empty : text) + (picture == null ? string.Empty : $" ({Value(picture)})");
        }

        private static void Set(string path, string text)
        {
            var view = FindControl(path);
            if (view == null)
            {
                return;
            }
            switch (view)
            {
                case NSButton button:
                    if (text != "on" && text != "off")
                    {
                        Console.WriteLine("? a button takes on or off");
                        return;
                    }
                    button.State = text == "on" ? NSCellStateValue.On : NSCellStateValue.Off;
                    break;
                case NSComboBox comboBox:
                    var item = comboBox.Items.FirstOrDefault(i => i.ToString() == text);
                    if (item != null)
                    {
                        comboBox.Select(item);
                    }
                    else if (comboBox.Editable)
                    {
                        comboBox.StringValue = text;
                    }
                    else
                    {
                        Console.WriteLine($"? '{text}' is not one of its items");
                        return;
                    }
                    comboBox.EndEditing();
                    break;
                case NSTextField field when field.Editable:
                    field.StringValue = text;
                    field.EndEditing();
                    break;
                case NSSlider slider when double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number):
                    slider.DoubleValue = number;
                    break;
                case NSScrollView scrollView when scrollView.DocumentView is NSTextView textView && textView.Editable:
                    textView.Value = text;
                    break;
                default:
                    Console.WriteLine($"? {path} ({view.GetType().Name}) cannot be set to '{text}'");
                    break;
            }
        }

        private static void Act(string windowName, string rest)
        {
            var words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                Console.WriteLine("? act W SELECTOR [C]");
                return;
            }
            NSObject target;
            if (string.Equals(windowName, "app", StringComparison.OrdinalIgnoreCase))
            {
                target = NSApplication.SharedApplication.Delegate;
            }
            else
            {
                target = FindWindow(windowName)?.ContentViewController;
            }
            NSView sender = null;
            if (target == null || words.Length > 1 && (sender = FindControl($"{windowName}.{words[1]}")) == null)
            {
                return;
            }
            if (!new Selector(words[0]).Send(target, sender) && (sender == null || !new Selector(words[0]).Send(sender, (object)null))
                && !(target is NSViewController controller && PerformSegue(controller, words[0])))
            {
                Console.WriteLine($"? {windowName} has no action {words[0]}");
            }
        }

        /// <summary>
        /// Opens the destination of the controller's segue of that name in a window of its own; false without one.
        /// </summary>
        private static bool PerformSegue(NSViewController source, string segueIdentifier)
        {
            if (!(NSStoryboard.MainStoryboard.InstantiateSegueDestination(WindowName(source.View.Window), segueIdentifier) is NSViewController destination))
            {
                return false;
            }
            NSWindow.GetWindowWithContentViewController(destination).MakeKeyAndOrderFront(null);
            return true;
        }

        private static void Select(string path, string rows)
        {
            var table = FindTable(path);
            if (table == null)
            {
                return;
            }
            var indexes = new List<nuint>();
            if (rows != "none")
            {
                foreach (var word in rows.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                {
                    if (!nuint.TryParse(word, out var row) || (nint)row >= table.RowCount)
                    {
                        Console.WriteLine($"? {path} has rows 0 to {table.RowCount - 1}");
                        return;
                    }
                    indexes.Add(row);
                }
            }
            if (indexes.Count > 1 && !table.AllowsMultipleSelection)
            {
                Console.WriteLine($"? {path} selects one row at a time");
                return;
            }
            table.SelectRows(NSIndexSet.FromArray(indexes.ToArray()), false);
        }

        private static void Scroll(string path, string text)
        {
            var table = FindTable(path);
            if (table == null)
            {
                return;
            }
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var fraction) || fraction < 0 || fraction > 1)
            {
                Console.WriteLine("? scroll takes a fraction from 0 to 1");
                return;
            }
            var scrollView = table.EnclosingScrollView;
            scrollView.VerticalScroller.DoubleValue = fraction;
            scrollView.ContentView.ScrollToPoint(new CGPoint(0, fraction * table.RowCount * table.RowHeight));
        }

        private static void Answer(string number)
        {
            if (NSAlert.Current == null)
            {
                Console.WriteLine("? no alert is open");
            }
            else if (!NSAlert.Current.Answer(number == string.Empty ? 1 : int.TryParse(number, out var n) ? n : 0))
            {
                Console.WriteLine($"? no such button. {NSAlert.Current}");
            }
        }

        private static void Quit()
        {
            if (!NSAppleEventManager.SharedAppleEventManager.Dispatch(AEEventClass.Core, AEEventID.Quit))
            {
                NSApplication.SharedApplication.Terminate(null);
            }
        }

        private static string WindowName(NSWindow window)
        {
            var type = window.ContentViewController.GetType();
            return type.GetCustomAttribute<RegisterAttribute>()?.Name ?? type.Name;
        }

        private static NSWindow FindWindow(string name)
        {
            var window = NSApplication.SharedApplication.Windows
                .FirstOrDefault(w => string.Equals(WindowName(w), name, StringComparison.OrdinalIgnoreCase));
            if (window == null)
            {
                Console.WriteLine($"? no window {name} is open");
            }
            else if (!window.IsVisible)
            {
                Console.WriteLine($"? {name} is hidden");
                return null;
            }
            return window;
        }

        /// <summary>
        /// The control at W.C: an outlet of W's controller, else the view with that identifier in W. A hidden
        /// control (or one inside a hidden view) and a disabled control cannot be used.
        /// </summary>
        private static NSView FindControl(string path)
        {
            var dot = path.IndexOf('.');
            if (dot < 0)
            {
                Console.WriteLine("? name a control as Window.Control");
                return null;
            }
            var window = FindWindow(path.Substring(0, dot));
            if (window == null)
            {
                return null;
            }
            var name = path.Substring(dot + 1);
            var controller = window.ContentViewController;
            var view = controller.Outlets().FirstOrDefault(o => string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase)).Control
                ?? FindByIdentifier(controller.View, name);
            if (view == null)
            {
                Console.WriteLine($"? {path}: no such control");
                return null;
            }
            for (var v = view; v != null; v = v.Superview)
            {
                if (v.Hidden)
                {
                    Console.WriteLine($"? {path} is hidden");
                    return null;
                }
            }
            if (view is NSControl control && !control.Enabled)
            {
                Console.WriteLine($"? {path} is disabled");
                return null;
            }
            return view;
        }

        private static NSView FindByIdentifier(NSView root, string identifier)
        {
            foreach (var view in root.Subviews)
            {
                if (string.Equals(view.Identifier, identifier, StringComparison.OrdinalIgnoreCase))
                {
                    return view;
                }
                var found = FindByIdentifier(view, identifier);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static NSTableView FindTable(string path)
        {
            var view = FindControl(path);
            var table = view as NSTableView ?? (view as NSScrollView)?.DocumentView as NSTableView;
            if (view != null && table == null)
            {
                Console.WriteLine($"? {path} is not a table");
            }
            return table;
        }
    }
}
