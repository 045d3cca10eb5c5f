/*
 * Returns the first valid name contained in the given string, or null if none is. Longer names are
 * tried first, so for "img10.png" the name "img10" wins over "img1".
 */
using System.Linq;

namespace GridLayout;

/// <summary>
/// ファイル名取得クラス
/// </summary>
/// <param name="validNames">有効なファイル名一覧(この中からのみ検索します)</param>
public class CorrespondNameGetter(NameWithIndex[] validNames)
{
    private readonly NameWithIndex[] _validNames = validNames.OrderByDescending(v => v.Name.Length).ToArray();

    /// <summary>
    /// 有効な名前のうち、
    /// 引数で指定したファイル名にマッチするものがあったら取得します
    /// </summary>
    public NameWithIndex? GetCorrespondName(string fileName)
    {
        return _validNames.FirstOrDefault(n => fileName.Contains(n.Name));
    }
}
