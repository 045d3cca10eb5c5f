/*
 * Builds diagnostic text and writes it through Trace, prefixing each message with the caller's
 * file position, local time, managed thread id and declaring type plus method name. Frames are
 * taken with a skip count of 1, so the frame described is the caller of the public method, not
 * this class. SaveStackTrace stores a multi-line trace string in a ref object, and
 * UnexpectedFinalizeCall prints that string later if it receives one.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Threading;

// ReSharper disable once CheckNamespace
namespace DebugUtils
{
    /// <summary>
    /// 基本的なクラスとして調整を目的としない実装です
    /// </summary>
    public static class DebugUtility
    {
        /// <summary>
        /// 呼び出し元のスタックトレースを文字列にして記憶します
        /// </summary>
        /// <param name="mark">記憶する文字列参照</param>
        [Conditional("DEBUG")]
        public static void SaveStackTrace(ref object mark)
        {
            // Skipping one frame leaves out SaveStackTrace itself, and true asks for file and line
            // data; because of Conditional("DEBUG"), calls compiled without DEBUG are dropped and
            // mark keeps its previous value.
            mark = FormatStackTrace(new StackTrace(1, true));
        }

        /// <summary>
        /// 呼び出し元の情報を付けてメッセージを出力します
        /// </summary>
        public static void DebugLog(string message)
        {
            // The message goes through FormatMessage with no arguments, so braces in it are not
            // read as format items.
            Trace.WriteLine(FormatMessage(new StackFrame(1, true), message));
        }

        /// <summary>
        /// ファイナライザーから呼ばれていることを通知
        /// </summary>
        public static void UnexpectedFinalizeCall(Type type, object constructStackTrace)
        {
            // Only a string, such as the one SaveStackTrace stores, adds the construction trace;
            // null or any other object falls to the shorter message.
            if (constructStackTrace is string stackTrace)
            {
                // Item {1} is the newline, so the saved trace starts on its own line; the trace
                // already ends with a line break, so the closing marker lands on a new line.
                Trace.WriteLine(
                    FormatMessage(
                        new StackFrame(1, true),
                        "Dispose method is not called.{0}, {1}/** Construct at ->{1}{2}**/",
                        GetTypeFullName(type),
                        Environment.NewLine,
                        stackTrace));
            }
            else
            {
                Trace.WriteLine(
                    FormatMessage(
                        new StackFrame(1, true),
                        "Dispose method is not called.{0}",
                        GetTypeFullName(type)));
            }
        }

        /// <summary>
        /// 呼び出しもとファイル情報の整形処理です
        /// </summary>
        /// <param name="frame">StackTrace.GetFrame の返却値</param>
        /// <returns>整形された呼び出しもとファイル情報</returns>
        private static string FormatFileInfo(StackFrame frame)
        {
            // Without symbol data the file name comes back null and the numbers as 0, so the text
            // degrades to "(0,0)".
            return string.Format(
                "{0}({1},{2})",
                frame.GetFileName(),
                frame.GetFileLineNumber(),
                frame.GetFileColumnNumber());
        }

        /// <summary>
        /// 作成日時およびスレッドID情報の整形処理です
        /// </summary>
        /// <param name="dateTime">出力する日時です</param>
        /// <param name="threadId">呼び出し元スレッドのIDです</param>
        /// <returns>整形された日時およびスレッドID情報</returns>
        private static string FormatTimeInfo(DateTime dateTime, int threadId)
        {
            // The time is local, 24-hour and cut to whole seconds.
            return $"{dateTime:yyyy-MM-dd HH:mm:ss} [{threadId}]";
        }

        /// <summary>
        /// ジェネリック型も出力するため
        /// </summary>
        private static string GetTypeFullName(Type type)
        {
            StringBuilder sb = new StringBuilder();
            // Name keeps the arity suffix, so List<int> prints as
            // "System.Collections.Generic.List`1<System.Int32>"; a type in the global namespace
            // gets a leading dot, and a nested type loses its outer type's name.
            sb.AppendFormat("{0}.{1}", type.Namespace, type.Name);
            if (type.IsGenericType)
            {
                sb.Append("<");
                bool first = true;
                foreach (Type at in type.GetGenericArguments())
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        sb.Append(",");
                    }

                    // Arguments are not expanded recursively, so a generic argument shows only its
                    // own name with its arity suffix.
                    sb.AppendFormat("{0}.{1}", at.Namespace, at.Name);
                }

                sb.Append(">");
            }

            return sb.ToString();
        }

        /// <summary>
        /// 呼び出しもとのクラス情報の整形処理です
        /// </summary>
        /// <param name="method">該当スタックフレームの実行中メソッドです</param>
        /// <returns>整形された呼び出しもとのクラス情報</returns>
        private static string FormatTypeInfo(MethodBase? method)
        {
            // An unknown method gives an empty type segment rather than an exception.
            if (method == null)
            {
                return "";
            }

            // Without a declaring type, only the bare method name is returned.
            if (method.DeclaringType is not null)
            {
                return GetTypeFullName(method.DeclaringType) + "." + method.Name;
            }

            return method.Name;
        }

        /// <summary>
        /// 書式に応じたメッセージを出力するため
        /// </summary>
        /// <param name="format">メッセージの書式です</param>
        /// <param name="args">メッセージの書式に代入する引数配列です</param>
        /// <returns>書式に応じたメッセージ</returns>
        private static string FormatMessageBody(string format, params object[] args)
        {
            // With no arguments the text is returned unchanged, so literal braces in plain
            // messages cannot make string.Format throw.
            if (args.Length == 0)
            {
                return format;
            }

            return string.Format(format, args);
        }

        /// <summary>
        /// 出力メッセージの整形処理です
        /// </summary>
        /// <param name="frame">StackTrace.GetFrame の返却値</param>
        /// <param name="format">メッセージの書式です</param>
        /// <param name="args">メッセージの書式に代入する引数配列です</param>
        /// <returns>整形した出力メッセージ</returns>
        private static string FormatMessage(StackFrame frame, string format, params object[] args)
        {
            // The result reads "file(line,col): time [thread] Type.Method - body".
            return string.Format(
                "{0}: {1} {2} - {3}",
                FormatFileInfo(frame),
                FormatTimeInfo(DateTime.Now, Thread.CurrentThread.ManagedThreadId),
                FormatTypeInfo(frame.GetMethod()),
                FormatMessageBody(format, args));
        }

        /// <summary>
        /// スタックトレースを文字列表現にします
        /// </summary>
        /// <param name="stackTrace">文字列表現するスタックトレース</param>
        /// <returns>整形した文字列</returns>
        private static string FormatStackTrace(StackTrace stackTrace)
        {
            StringBuilder sb = new StringBuilder();
            // Frame 0 is the caller of SaveStackTrace; each frame becomes one line of
            // "file(line,col): Type.Method", and null frames are skipped.
            for (int i = 0; i < stackTrace.FrameCount; i++)
            {
                StackFrame? frame = stackTrace.GetFrame(i);
                if (frame == null)
                {
                    continue;
                }

                sb.AppendFormat("{0}: {1}", FormatFileInfo(frame), FormatTypeInfo(frame.GetMethod()));
                sb.AppendLine();
            }

            return sb.ToString();
        }
    }
}
