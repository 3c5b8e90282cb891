/*
 * Stores large numbers as a double mantissa num times ten to the power cnt, and converts them to
 * and from short strings such as "1.50k" or "2.00aa". The suffixes k, M, G and T stand for
 * exponents 3, 6, 9 and 12, and doubled lowercase letters continue past T in steps of three.
 * String input is split by two regexes into a numeric part and a letter suffix, and the suffix
 * becomes cnt. Each arithmetic method and operator builds a new instance and passes it through
 * digitsCheck, which rescales num toward four integer digits and moves cnt to match. Comparison
 * derives an order of magnitude from cnt and the integer digit count, then falls back to num.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class BigCalNum
{
   
    /// <summary>
    /// Integer digit count that digitsCheck steers num toward; ConvertString uses lenmax - 1, three
    /// digits, for display.
    /// </summary>
    private const int lenmax = 4;

    /// <summary>
    /// Mantissa; the represented value is num × 10^cnt, as ConvertBCNLong computes it.
    /// </summary>
    public double num;

    /// <summary>
    /// Decimal exponent applied to num; the suffix parsers set it to 3, 6, 9, 12 or 12 + 3n.
    /// </summary>
    public int cnt;

    /// <summary>
    /// Stores the pair as given without digitsCheck, so (15000, 0) stays as it is, unlike the
    /// results of arithmetic.
    /// </summary>
    public BigCalNum(double tnum = 0 ,int tcnt = 0)
    {
        this.num = tnum;
        this.cnt = tcnt;
    }
    public BigCalNum(BigCalNum create)
    {
        this.num = create.num;
        this.cnt = create.cnt;
    }
    /// <summary>
    /// Goes through ConvertBCN, so the result is normalised: "1.5k" becomes num 1500, cnt 0.
    /// </summary>
    public BigCalNum(string create)
    {
        BigCalNum temp = ConvertBCN(create);
        this.num = temp.num;
        this.cnt = temp.cnt;
    }
    /// <summary>
    /// Both fields are value types, so the memberwise copy is independent of the source; the
    /// arithmetic methods clone operands before altering them.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
    /// <summary>
    /// Acts on num only, so the digits removed are scaled by cnt: (1.5, 3), that is 1500, becomes
    /// (2, 3), that is 2000.
    /// </summary>
    public void Round()
    {
        num = Math.Round(num);
    }
    public void Ceil()
    {
        num = Math.Ceiling(num);
    }
    /// <summary>
    /// Multiplies 1 by pow cnt times through the float operator, so pow is rounded to three
    /// decimals and the result is normalised at every step; a cnt of zero or less returns 1.
    /// </summary>
    public static BigCalNum BigIntPow(float pow,int cnt)
    {
        BigCalNum temp = new BigCalNum(1, 0);
        for (int i = 1; i <= cnt; i++)
        {
            temp *= pow;
        }
        return temp;
    }
    /// <summary>
    /// Empty or null input is read as "0". The first regex strips digits, '.' and '-' to leave the
    /// suffix; the second strips ASCII letters and commas to leave the number. "2M" gives 2 × 10^6
    /// = 2000000.
    /// </summary>
    public static long ConvertLong(String temp)
    {
        if (temp == string.Empty)
        {
            temp = "0";
        }
        if (temp == null)
        {
            temp = "0";
        }
        string changenum = System.Text.RegularExpressions.Regex.Replace(temp, @"[\d.-]", string.Empty);
        string preserve = System.Text.RegularExpressions.Regex.Replace(temp, @"[a-z,A-Z]", string.Empty);
        double num = double.Parse(preserve);
        int zeroCount = 0;
        if (changenum == string.Empty)
        {
            zeroCount = 0;
        }
        else if (changenum == "k")
        {
            zeroCount += 3;
        }
        else if (changenum == "M")
        {
            zeroCount += 6;
        }
        else if (changenum == "G")
        {
            zeroCount += 9;
        }
        else if (changenum == "T")
        {
            zeroCount += 12;
        }
        else
        {
            //なくてもいいけど、念の為。
            changenum = changenum.Substring(1);
            // A two-letter suffix such as "ab" loses its first letter, and "B" is decoded by ToInt
            // to 2, giving 12 + 3 × 2 = 18 zeros.
            int temptitanscnt = (ToInt(changenum.ToUpper()));
            zeroCount += 12 + 3 * temptitanscnt;
        }

        // The product is rounded to three decimals before the cast discards any remaining
        // fraction.
        return (long)System.Math.Round(System.Math.Pow(10, zeroCount) * num, 3);
    }
    /// <summary>
    /// Same parsing as ConvertLong; only the final cast differs.
    /// </summary>
    public static ulong ConvertULong(String temp)
    {
        if (temp == string.Empty)
        {
            temp = "0";
        }
        if (temp == null)
        {
            temp = "0";
        }
        string changenum = System.Text.RegularExpressions.Regex.Replace(temp, @"[\d.-]", string.Empty);
        string preserve = System.Text.RegularExpressions.Regex.Replace(temp, @"[a-z,A-Z]", string.Empty);
        double num = double.Parse(preserve);
        int zeroCount = 0;
        if (changenum == string.Empty)
        {
            zeroCount = 0;
        }
        else if (changenum == "k")
        {
            zeroCount += 3;
        }
        else if (changenum == "M")
        {
            zeroCount += 6;
        }
        else if (changenum == "G")
        {
            zeroCount += 9;
        }
        else if (changenum == "T")
        {
            zeroCount += 12;
        }
        else
        {
            //なくてもいいけど、念の為。
            changenum = changenum.Substring(1);
            int temptitanscnt = (ToInt(changenum.ToUpper()));
            zeroCount += 12 + 3 * temptitanscnt;
        }

        return (ulong)System.Math.Round(System.Math.Pow(10, zeroCount) * num, 3);
    }
    public static long ConvertBCNLong(BigCalNum temp)
    {
        // (1500, 3) gives 1500 × 10^3 = 1500000.
        return (long)System.Math.Round(System.Math.Pow(10, temp.cnt) * temp.num, 3);
    }
    public static ulong ConvertBCNULong(BigCalNum temp)
    {
        return (ulong)System.Math.Round(System.Math.Pow(10, temp.cnt) * temp.num, 3);
    }

    //longの数値を文字列変換して返す
    public static string ConvertLongString(long temp)
    {
        // The "#,0" grouping is used to count thousands, so the Split on ',' relies on the current
        // culture writing commas as group separators; below 1000 there is no comma and the plain
        // number is returned.
        string returnstr = string.Format("{0:#,0}", temp);
        string[] strarr = returnstr.Split(',');
        string convertstr = strarr[0];
        if (strarr.Length > 1)
        {
            // Only the first two digits of the second group are kept, truncated rather than
            // rounded: 1,999 gives "1.99k".
            if (strarr[1].Length >= 3)
            {
                strarr[1] = string.Empty +strarr[1][0] + strarr[1][1];
            }
            convertstr += "." + string.Format("{0:f2}", strarr[1]);
            // Each group after the first is three zeros: "1,234,567" has three groups, giving 6
            // and "1.23M".
            int tempzeroCount = (strarr.Length - 1) * 3;

            if(tempzeroCount == 3)
            {
                convertstr += "k";
            }
            else if (tempzeroCount == 6)
            {
                convertstr += "M";
            }
            else if (tempzeroCount == 9)
            {
                convertstr += "G";
            }
            else if (tempzeroCount == 12)
            {
                convertstr += "T";
            }
            else
            {
                // Past 12 zeros, each further three zeros is one letter, written twice: 15 gives
                // zerocount 3, letter "a", then "aa"; 18 gives "bb".
                int zerocount = tempzeroCount - 12;
                //文字列変換//3個で繰り上げのためここで割る
                string changestr = ToAlphabet(zerocount / 3).ToLower();
                changestr = changestr[0] + changestr;
                convertstr += changestr;
            }
        }
        return convertstr;
    }
    public static string ConvertLongString(ulong temp)
    {
        string returnstr = string.Format("{0:#,0}", temp);
        string[] strarr = returnstr.Split(',');
        string convertstr = strarr[0];
        if(strarr.Length > 1)
        {
            if (strarr[1].Length >= 3)
            {
                strarr[1] = string.Empty + strarr[1][0] + strarr[1][1];
            }
            convertstr += "." + string.Format("{0:f2}", strarr[1]);
            int tempzeroCount = (strarr.Length-1) * 3;

            if (tempzeroCount == 3)
            {
                convertstr += "k";
            }
            else if (tempzeroCount == 6)
            {
                convertstr += "M";
            }
            else if (tempzeroCount == 9)
            {
                convertstr += "G";
            }
            else if (tempzeroCount == 12)
            {
                convertstr += "T";
            }
            else
            {
                int zerocount = tempzeroCount-12;
                //文字列変換//3個で繰り上げのためここで割る
                string changestr = ToAlphabet(zerocount / 3).ToLower();
                changestr = changestr[0] + changestr;
                convertstr += changestr;
            }
        }        
        return convertstr;
    }
    //一般的な形式に変換
    public static string ConvertString(BigCalNum temp)
    {
        string result = string.Empty;
        // Works on a clone so the caller's value is not rescaled.
        BigCalNum passage = (BigCalNum)temp.Clone();

        //整数の部分が３桁を超えていたら、右に小数点をずらす
        int countfulnum = System.Math.Floor(System.Math.Abs(passage.num)).ToString().Length;

        // Moves excess digits into cnt so that at most three integer digits remain: (1500, 0)
        // becomes (150, 1).
        if (countfulnum > lenmax - 1)
        {
            passage.num *= System.Math.Pow(0.1, (countfulnum - (lenmax - 1)));
            passage.cnt += (countfulnum - (lenmax - 1));
            countfulnum -= (countfulnum - (lenmax - 1));
        }
        //桁を３桁で割り切れるように調整
        if (passage.cnt % 3 != 0)
        {
            // Shifts cnt to a multiple of three so that it matches a suffix, choosing the
            // direction by how many integer digits num has.
            int temppluscnt = passage.cnt % 3;
            if (temppluscnt == 1)
            {
                // A three-digit num moves up: (123, 1), that is 1230, becomes (1.23, 3) and
                // "1.23k"; otherwise (12, 4) becomes (120, 3).
                if (countfulnum == 3)
                {
                    passage.num *= System.Math.Pow(0.1, 2);
                    passage.cnt += 2;
                }
                else
                {
                    passage.num *= System.Math.Pow(10, 1);
                    passage.cnt--;
                }
            }
            else
            {
                // With remainder 2, two or three digits move up one: (45, 2) becomes (4.5, 3); one
                // digit moves down two: (5, 2) becomes (500, 0).
                if (countfulnum == 3 || countfulnum == 2)
                {
                    passage.num *= System.Math.Pow(0.1, 1);
                    passage.cnt++;
                }
                else
                {
                    passage.num *= System.Math.Pow(10, 2);
                    passage.cnt -= 2;
                }
            }
        }
        //小数点第三位で四捨五入する
        passage.num = System.Math.Round(passage.num, 2);
        result = string.Format("{0:f2}", passage.num);
        // A zero exponent prints num with ToString, so 500 shows as "500", not "500.00".
        if (passage.cnt == 0)
        {
            result = string.Empty;
            result = (passage.num).ToString();
        }
        else if (passage.cnt == 3)
        {
            result += "k";
        }
        else if (passage.cnt == 6)
        {
            result += "M";
        }
        else if (passage.cnt == 9)
        {
            result += "G";
        }
        else if (passage.cnt == 12)
        {
            result += "T";
        }
        else
        {
            // Same letter scheme as ConvertLongString: cnt 15 gives "aa".
            int zerocount = passage.cnt - 12;

            //文字列変換//3個で繰り上げのためここで割る
            string changestr = ToAlphabet(zerocount / 3).ToLower();
            changestr = changestr[0] + changestr;
            result += changestr;
        }               

        return result;
    }
    public static BigCalNum ConvertBCN(string temp)
    {
        // Parses like ConvertLong but keeps num and cnt apart, so large suffixes never pass
        // through Pow, and the result is then normalised.
        BigCalNum result = new BigCalNum(0, 0);

        if (temp == string.Empty)
        {
            temp = "0";
        }
        if (temp == null)
        {
            temp = "0";
        }
        string changenum = System.Text.RegularExpressions.Regex.Replace(temp, @"[\d.-]", string.Empty);
        string preserve = System.Text.RegularExpressions.Regex.Replace(temp, @"[a-z,A-Z]", string.Empty);
        result.num = double.Parse(preserve);

        if (changenum == string.Empty)
        {
            result.cnt = 0;
        }
        else if (changenum == "k")
        {
            result.cnt += 3;
        }
        else if (changenum == "M")
        {
            result.cnt += 6;
        }
        else if (changenum == "G")
        {
            result.cnt += 9;
        }
        else if (changenum == "T")
        {
            result.cnt += 12;
        }
        else
        {
            //なくてもいいけど、念の為。
            changenum = changenum.Substring(1);
            int temptitanscnt = (ToInt(changenum.ToUpper()));
            result.cnt += 12 + 3 * temptitanscnt;
        }
        result = digitsCheck(result);
        return result;
    }
    //デバック用
    public void DebugLog()
    {
        Debug.Log("BigCalNum num:" + num + " cnt:" + cnt);
    }
    public string DebugStr()
    {
        return "num:" + num + " cnt:" + cnt ;
    }
    //計算の後の調整//インスペクター上には出ないので注意
    //今後使うことがあるかもしれないので、使う際には明確に帰ってくるものを把握すること
    public static BigCalNum digitsCheck(BigCalNum temp)
    {
        // Returns a normalised copy; the argument is not changed.
        temp = (BigCalNum)temp.Clone();
        //小数点第４位で四捨五入
        temp.num = System.Math.Round(temp.num, lenmax - 1);
        
        //整数の部分が４桁を超えていたら、右に小数点をずらす
        int countfulnum = System.Math.Floor(System.Math.Abs(temp.num)).ToString().Length;

        // Too many integer digits: (123456, 0) becomes (1234.56, 2).
        if (countfulnum > lenmax)
        {
            temp.num *= System.Math.Pow(0.1, countfulnum - lenmax);
            temp.cnt    += countfulnum - lenmax;
            //4桁で計算する必要があるから次の処理でやる
        }
        //小数部分を左にずらして0でないことを明確にする
        //4桁以下だったら左に小数点をずらす（１以上の値）
        else if (countfulnum < lenmax)
        {

            // Too few integer digits: digits are borrowed from cnt, but only as many as cnt holds.
            // (1.5, 1) becomes (15, 0), (1.5, 3) becomes (1500, 0) and (1.5, 6) becomes (1500, 3).
            if (temp.cnt < lenmax-countfulnum)
            {
                //小数点を左にずらして基本的に単位をカットする//強い処理なので計算前にdigitsする必要がある。
                temp.num *= System.Math.Pow(10, temp.cnt);
                temp.cnt -= temp.cnt;
            }
            else
            {
                temp.num *= System.Math.Pow(10, lenmax - countfulnum);
                temp.cnt -= (lenmax - countfulnum);
            }
        }

        // Below cnt 3, rounding num to cnt decimals keeps num × 10^cnt whole: (1234.567, 2)
        // becomes 1234.57, that is 123457. Values of 1 or less skip this step.
        if (temp.num > 1)
        {
            if (temp.cnt < 3)
            {
                
                temp.num = System.Math.Round(temp.num, temp.cnt);
            }
            else {
                
                temp.num = System.Math.Round(temp.num, lenmax - 1);
            }
        }
        // Resets cnt so that every zero ends up as the same pair (0, 0).
        if(temp.num == 0)
        {
            temp.cnt = 0;
        }
        return temp;
    }
    //大小比較
    //0で  B < A 
    //1で  A < B
    //2で   A = B
    public static int compare(BigCalNum A,BigCalNum B)
    {
        BigCalNum aCopy = (BigCalNum)A.Clone();
        BigCalNum bCopy = (BigCalNum)B.Clone();

        // Magnitude index = cnt + integer digits of |num|, negated for negative num: (1234, 3)
        // gives 7 and (9999, 0) gives 4, so the first is greater without looking at num.
        int Acng = aCopy.cnt +System.Math.Floor(System.Math.Abs(aCopy.num)).ToString().Length;
        if (aCopy.num < 0)
        {
            Acng *= -1;
        }
        int Bcng = bCopy.cnt +System.Math.Floor(System.Math.Abs(bCopy.num)).ToString().Length;
        if (bCopy.num < 0)
        {
            Bcng *= -1;
        }
        if (Acng > Bcng)
        {
            return 1;
        }
        else if(Bcng > Acng)
        {
            return 0;
        }

        // Equal indexes fall back to comparing num directly, which matches the values only when
        // both sides have the same cnt.
        if (aCopy.num > bCopy.num)
        {
            return 1;
        }
        else if( bCopy.num > aCopy.num)
        {
            return 0;
        }
        return 2;
    }
    //浮動小数点少数第３位の計算でBigCalNumが折れないようにする
    public BigCalNum floatMulti(float temp)
    {
        // The factor is rounded to three decimals first, so any factor below 0.0005 gives zero;
        // (2000, 3) × 0.5 gives (1000, 3).
        BigCalNum result = new BigCalNum(0, 0);
        temp = (float)Math.Round(temp, 3);
        result.num = num*temp;
        result.cnt = this.cnt;
        result = digitsCheck(result);
        return result;
    }
    //浮動小数点少数第３位の計算でBigCalNumが折れないようにする
    public BigCalNum doubleMulti(double temp)
    {
        BigCalNum result = new BigCalNum(0, 0);
        temp = Math.Round(temp, 3);
        result.num = num * temp;
        result.cnt = this.cnt;
        result = digitsCheck(result);
        return result;
    }

    //除算////自分の独自処理
    public BigCalNum division(BigCalNum temp)
    {
        BigCalNum afterp = (BigCalNum)temp.Clone();
        BigCalNum result = new BigCalNum(0,0);
        result.num = this.num / afterp.num;
        result.cnt = this.cnt - afterp.cnt;

        // A negative exponent is folded into num with cnt 0: (5000, 0) / (2000, 1) gives 2.5 at
        // cnt -1, which becomes 0.25 at cnt 0.
        if (result.cnt < 0)
        {
            if ( result.cnt > 8)
            {
                result.num = 0;
            }
            else
            {
                result.num *= System.Math.Pow(0.1, System.Math.Abs(result.cnt));
            }
            result.cnt = 0;
        }
        
        result = digitsCheck(result);
        return result;
    }
    //乗算
    public BigCalNum multi(BigCalNum temp)
    {
        BigCalNum afterp = (BigCalNum)temp.Clone();
        BigCalNum result = new BigCalNum(0, 0);
        result.num = this.num * afterp.num;
        result.cnt = this.cnt + afterp.cnt;

        result = digitsCheck(result);
        return result;
    }
    //減算
    public BigCalNum minus(BigCalNum temp)
    {
        BigCalNum afterp = (BigCalNum)temp.Clone();
        BigCalNum result = new BigCalNum(0, 0);
        double selfnum = this.num;
        int def = 0;
        if (cnt > afterp.cnt)
        {
            def = cnt - afterp.cnt;
            // Past eight digits of difference the smaller operand is treated as zero, since a
            // double mantissa cannot hold both sides.
            if (def > 8)
            {
                afterp.num = 0;
            }
            else
            {
                afterp.num *= System.Math.Pow(0.1, def);
            }
            result.cnt = this.cnt;
        }
        else if (cnt < afterp.cnt)
        {
            def = afterp.cnt - cnt;
            if (def > 8)
            {
                selfnum = 0;
            }
            else
            {
                selfnum *= System.Math.Pow(0.1, def);
            }
            result.cnt = afterp.cnt;

        }
        else
        {
            result.cnt = this.cnt;
        }

        result.num = selfnum - afterp.num;

        result = digitsCheck(result);
        return result;
    }
    //加算
    public BigCalNum plus(BigCalNum temp)
    {
        
        BigCalNum afterp = (BigCalNum)temp.Clone();
        BigCalNum result = new BigCalNum(0, 0);
        double selfnum = this.num;
        int def = 0;
        if(cnt > afterp.cnt)
        {
            def = cnt - afterp.cnt;
            if(def > 8)
            {
                afterp.num = 0;
            }
            else
            {
                afterp.num *= System.Math.Pow(0.1, def);
            }
            result.cnt = this.cnt;
        }
        else if(cnt < afterp.cnt)
        {
            def = afterp.cnt - cnt;
            if (def > 8)
            {
                selfnum = 0;
            }
            else
            {
                selfnum *= System.Math.Pow(0.1, def);
            }
            result.cnt = afterp.cnt;
            
        }
        else
        {
            result.cnt = this.cnt;
        }

        result.num = selfnum + afterp.num;

        result = digitsCheck(result);
        return result;
    }

    //アルファベット変換補助関数
    private static string ToAlphabet(int self)
    {
        if (self <= 0) return string.Empty;
        int y = self % 26;
        y = y == 0 ? 26 : y;
        string str = ((char)(y + 64)).ToString();
        if (self == y) return str;
        return ToAlphabet((self - y) / 26) + str;
    }
    //アルファベット変換補助関数
    private static int ToInt(string self)
    {
        int n = 0;
        if (string.IsNullOrEmpty(self)) return n;
        char[] cs = self.ToCharArray();
        int step = self.Length - 1;
        foreach (char c in cs)
        {
            int x = c - 64;
            if (x < 1 || x > 26) return 0;
            n += x * (int)Mathf.Pow(26, step--);
        }
        return n;
    }
    //アルファベットの小文字化
    private static string IndextoTitansText(int index)
    {
        string[] TitansText = { string.Empty, "k", "M", "G", "T" };

        if (TitansText.Length <= index)
        {
            index -= TitansText.Length - 1;
            int hanbyou = index / 26;
            int charcode = index % 26;
            charcode = charcode == 0 ? 26 : charcode;
            if (charcode == 26)
            {
                hanbyou--;

            }
            index -= 26 * hanbyou;
            hanbyou++;
            string tempstr = ToAlphabet(charcode).ToLower();
            for (int i = 0; i < hanbyou; i++)
            {
                tempstr += ToAlphabet(charcode).ToLower();
            }

            return tempstr;
        }

        return TitansText[index];
    }

    /// <summary>
    /// Ordering operators only read compare's code; unlike == and !=, they have no null check, so a
    /// null operand reaches Clone inside compare.
    /// </summary>
    public static bool operator >(BigCalNum leftSide, BigCalNum rightSide)
    {
        int temp = BigCalNum.compare(leftSide, rightSide);
        if (temp == 1)
        {
            return true;
        }
        return false;
    }
    public static bool operator >=(BigCalNum leftSide, BigCalNum rightSide)
    {
        int temp = BigCalNum.compare(leftSide, rightSide);
        if (temp == 1 || temp == 2)
        {
            return true;
        }
        return false;
    }
    public static bool operator !=(BigCalNum leftSide, BigCalNum rightSide)
    {
        // Null operands are compared by reference, so two nulls are equal and null never equals an
        // instance; otherwise equality is by value through compare.
        if (ReferenceEquals(leftSide, null) || ReferenceEquals(rightSide, null)) return !ReferenceEquals(leftSide, rightSide);
        int temp = BigCalNum.compare(leftSide, rightSide);
        if (temp != 2)
        {
            return true;
        }
        return false;
    }
    public static bool operator ==(BigCalNum leftSide, BigCalNum rightSide)
    {
        if (ReferenceEquals(leftSide, null) || ReferenceEquals(rightSide, null)) return ReferenceEquals(leftSide, rightSide);
        int temp = BigCalNum.compare(leftSide, rightSide);
        if (temp == 2)
        {
            return true;
        }
        return false;
    }
    public static bool operator <(BigCalNum leftSide, BigCalNum rightSide)
    {
        int temp = BigCalNum.compare(leftSide, rightSide);
        if (temp == 0)
        {
            return true;
        }
        return false;
    }
    public static bool operator <=(BigCalNum leftSide, BigCalNum rightSide)
    {
        int temp = BigCalNum.compare(leftSide, rightSide);
        if (temp == 0 || temp == 2)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Scalar products round the factor to three decimals (see floatMulti and doubleMulti) and
    /// return a normalised new instance.
    /// </summary>
    public static  BigCalNum  operator *(BigCalNum leftSide ,float rightSide)
    {
        return leftSide.floatMulti(rightSide);
    }
    public static BigCalNum  operator *(BigCalNum leftSide, double rightSide)
    {
        return leftSide.doubleMulti(rightSide);
    }
    public static BigCalNum  operator  /(BigCalNum leftSide, BigCalNum rightSide)
    {
        return leftSide.division(rightSide);
    }
    public static BigCalNum operator *(BigCalNum leftSide, BigCalNum rightSide)
    {
        return leftSide.multi(rightSide);
    }
    public static BigCalNum operator -(BigCalNum leftSide, BigCalNum rightSide)
    {
        return leftSide.minus(rightSide);
    }
    public static BigCalNum  operator +(BigCalNum leftSide, BigCalNum rightSide)
    {
        return leftSide.plus(rightSide);
    }

}
