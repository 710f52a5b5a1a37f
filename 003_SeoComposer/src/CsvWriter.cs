/*
 * Writes rows of values as comma-separated text to a file, quoting any field that contains the
 * current line terminator, a comma or a double quote. The constructor opens one StreamWriter, and
 * every write, flush and close uses it. Each async variant runs its matching synchronous method on
 * a task, so it also uses that writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

using System.Linq;


public class CsvWriter : IDisposable
{
    // ストリーム
    StreamWriter stream = null;

    public CsvWriter(string path)
        : this(path, Encoding.Default)
    {
    }

    public CsvWriter(string path, Encoding encoding)
    {
        // ファイル ストリームを開く
        FileStream fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);

        // 文字列 ストリームをファイル ストリームに関連付けて開く
        stream = new StreamWriter(fs, encoding);
    }

    public Encoding Encoding
    {
        get
        {
            return stream.Encoding;
        }
    }

    public string NewLine
    {
        get
        {
            return stream.NewLine;
        }
        set
        {
            stream.NewLine = value;
        }
    }

    // ストリームを閉じる
    public void Close()
    {
        if (stream == null) return;
        stream.Close();
    }

    // リソースを解放する(CloseとDisposeは同じ処理)
    public void Dispose()
    {
        if (stream == null) return;

        // ストリームを閉じて、メモリを解放する
        stream.Close();
        stream.Dispose();

        // ストリームを null にして、何回 Dispose() が呼ばれても正常に動作するようにする
        stream = null;
    }

    // バッファの内容を強制的に書き出す
    public void Flush()
    {
        stream.Flush();
    }

    public Task FlushAsync()
    {
        return stream.FlushAsync();
    }


    // 文字列の2次元リストからCSVデータを書き込む
    public void Write<T>(List<List<T>> data)
    {
        // Each inner list becomes one output line, in list order.
        foreach (List<T> row in data)
        {
            WriteRow(row);
        }
    }

    // Write()の非同期処理メソッド
    public Task WriteAsync<T>(List<List<T>> data)
    {
        return Task.Factory.StartNew(() =>
        {
            Write(data);
        });
    }

    // 1行分のCSVデータを書き込む
    public void WriteRow<T>(List<T> row)
    {
        StringBuilder builder = new StringBuilder();

        foreach (T item in row)
        {
            var text = item.ToString();

            // 改行記号、コンマ、またはダブルクォートが含まれていたらダブルクォートを付ける
            if (text.Contains(NewLine) || text.Contains(",") || text.Contains("\""))
            {
                // Quotes are doubled before the field is wrapped, so a"b becomes "a""b".
                text = text.Replace(
                    string.Format("\""),
                    string.Format("\"\"")
                );

                builder.Append("\"");
                builder.Append(text);
                builder.Append("\"");
            }
            else
            {
                builder.Append(text);
            }

            builder.Append(",");
        }

        // 最後のコンマを取り除く
        if (builder.Length > 0)
        {
            // Every field added a trailing comma, so one is removed here. An empty row leaves the
            // builder empty and writes a blank line.
            builder.Remove(builder.Length - 1, 1);
        }

        // 1行分のCSVデータを書き込む
        stream.WriteLine(builder.ToString());
    }

    // WriteRow()の非同期処理メソッド
    public Task WriteRowAsync<T>(List<T> row)
    {
        return Task.Factory.StartNew(() =>
        {
            WriteRow(row);
        });
    }

}
