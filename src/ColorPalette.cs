/*
 * Builds an ordered list of Unity Color32 values and keeps it in a public field. The constructor
 * appends eighty colors in a set order and then calls Fix4Rows once. Fix4Rows reads that list as
 * rows of four and regroups it column by column. It then rebuilds the list with thirteen fixed
 * leading entries ahead of the regrouped colors. Only this final order is visible once
 * construction returns. Nothing recomputes the list later, so any edit to the field after that
 * stays as made.
 */
using System.Collections.Generic;
using UnityEngine;

public class ColorPalette
{
    /// <summary>
    /// Public and mutable. Once construction finishes it holds 93 entries: 13 fixed leading colors,
    /// then the 80 regrouped ones.
    /// </summary>
    public List<Color32> Palette = new List<Color32>();
    /// <summary>
    /// Each addition's position matters because Fix4Rows groups colors by index modulo 4. Inserting
    /// or removing one color moves every later color into a different column and slot. All eighty
    /// entries here use alpha 255.
    /// </summary>
    public ColorPalette()
    {
        //#ffffff
        //rgb(255, 255, 255)
        Palette.Add(new Color32(255, 255, 255, 255));

        //#c02f94
        //rgb(192, 47, 148)
        Palette.Add(new Color32(192, 47, 148, 255));

        //#1da668
        //rgb(29, 166, 104)
        Palette.Add(new Color32(29, 166, 104, 255));

        //#c77a2c
        //rgb(199, 122, 44)
        Palette.Add(new Color32(199, 122, 44, 255));

        //#fefdd3
        //rgb(254, 253, 211)
        Palette.Add(new Color32(254, 253, 211, 255));

        //#953e98
        //rgb(149, 62, 152)
        Palette.Add(new Color32(149, 62, 152, 255));

        // Index 6 in the original order, so row 1, column 2. After regrouping it lands at 13 +
        // 2·20 + 1 = 54.
        Palette.Add(new Color32(97, 255, 210, 255));

        //#cc9102
        //rgb(204, 145, 2)
        Palette.Add(new Color32(204, 145, 2, 255));

        //#ffff00
        //rgb(255, 255, 0)
        Palette.Add(new Color32(255, 255, 0, 255));

        //#5c3391
        //rgb(92, 51, 145)
        Palette.Add(new Color32(92, 51, 145, 255));

        //#bbd992
        //rgb(187, 217, 146)
        Palette.Add(new Color32(187, 217, 146, 255));

        //#edb301
        //rgb(236, 179, 1)
        Palette.Add(new Color32(236, 179, 1, 255));

        //#ffe301
        //rgb(255, 228, 1)
        Palette.Add(new Color32(255, 228, 1, 255));

        //#00178a
        //rgb(0, 23, 138)
        Palette.Add(new Color32(0, 23, 138, 255));

        //#7fc472
        //rgb(127, 196, 114)
        Palette.Add(new Color32(127, 196, 114, 255));

        //#ac7d2d
        //rgb(172, 125, 45)
        Palette.Add(new Color32(172, 125, 45, 255));

        //#ffc100
        //rgb(255, 193, 0)
        Palette.Add(new Color32(255, 193, 0, 255));

        //#003a5a
        //rgb(0, 58, 90)
        Palette.Add(new Color32(0, 58, 90, 255));

        //#2ca33f
        //rgb(44, 163, 63)
        Palette.Add(new Color32(44, 163, 63, 255));

        //#8b722a
        //rgb(139, 114, 42)
        Palette.Add(new Color32(139, 114, 42, 255));

        //#ff9d00
        //rgb(255, 157, 0)
        Palette.Add(new Color32(255, 157, 0, 255));

        //#024886
        //rgb(2, 72, 134)
        Palette.Add(new Color32(2, 72, 134, 255));

        //#00ff00
        //rgb(0, 255, 0)
        Palette.Add(new Color32(0, 255, 0, 255));

        //#784702
        //rgb(120, 71, 2)
        Palette.Add(new Color32(120, 71, 2, 255));

        //#ff8103
        //rgb(255, 129, 3)
        Palette.Add(new Color32(255, 129, 3, 255));

        //#0000ff
        //rgb(0, 0, 255)
        Palette.Add(new Color32(0, 0, 255, 255));

        //#004d21
        //rgb(0, 77, 33)
        Palette.Add(new Color32(0, 77, 33, 255));

        //#492600
        //rgb(73, 38, 0)
        Palette.Add(new Color32(73, 38, 0, 255));

        //#ff5400
        //rgb(255, 84, 0)
        Palette.Add(new Color32(255, 84, 0, 255));

        //#2072bc
        //rgb(32, 114, 188)
        Palette.Add(new Color32(32, 114, 188, 255));

        //#195a22
        //rgb(25, 90, 34)
        Palette.Add(new Color32(25, 90, 34, 255));

        //#5e1402
        //rgb(94, 20, 2)
        Palette.Add(new Color32(94, 20, 2, 255));

        //#d93f27
        //rgb(217, 63, 39)
        Palette.Add(new Color32(217, 63, 39, 255));

        //#0163ac
        //rgb(1, 99, 172)
        Palette.Add(new Color32(1, 99, 172, 255));

        //#d0b101
        //rgb(208, 177, 1)
        Palette.Add(new Color32(208, 177, 1, 255));

        //#210e00
        //rgb(33, 14, 0)
        Palette.Add(new Color32(33, 14, 0, 255));

        //#e2172a
        //rgb(226, 23, 42)
        Palette.Add(new Color32(226, 23, 42, 255));

        // Index 37 in the original order, so row 9, column 1. After regrouping it lands at 13 +
        // 1·20 + 9 = 42.
        Palette.Add(new Color32(117, 172, 226, 255));

        //#a4bf18
        //rgb(164, 191, 24)
        Palette.Add(new Color32(164, 191, 24, 255));

        //#45413e
        //rgb(69, 65, 62)
        Palette.Add(new Color32(69, 65, 62, 255));

        //#ff0000
        //rgb(255, 0, 0)
        Palette.Add(new Color32(255, 0, 0, 255));

        //#a8d1f1
        //rgb(168, 209, 241)
        Palette.Add(new Color32(168, 209, 241, 255));

        //#7a972b
        //rgb(122, 151, 43)
        Palette.Add(new Color32(122, 151, 43, 255));

        //#67645d
        //rgb(103, 100, 93)
        Palette.Add(new Color32(103, 100, 93, 255));

        //#b32936
        //rgb(179, 41, 54)
        Palette.Add(new Color32(179, 41, 54, 255));

        //#00b4ff
        //rgb(0, 180, 255)
        Palette.Add(new Color32(0, 180, 255, 255));

        //#627838
        //rgb(98, 120, 56)
        Palette.Add(new Color32(98, 120, 56, 255));

        //#898673
        //rgb(137, 134, 115)
        Palette.Add(new Color32(137, 134, 115, 255));

        //#cc2e45
        //rgb(204, 46, 69)
        Palette.Add(new Color32(204, 46, 69, 255));

        //#0078aa
        //rgb(0, 120, 170)
        Palette.Add(new Color32(0, 120, 170, 255));

        //#87a991
        //rgb(135, 169, 145)
        Palette.Add(new Color32(135, 169, 145, 255));

        //#a5a29b
        //rgb(165, 162, 155)
        Palette.Add(new Color32(165, 162, 155, 255));

        //#e1075d
        //rgb(225, 7, 93)
        Palette.Add(new Color32(225, 7, 93, 255));

        //#008191
        //rgb(0, 129, 145)
        Palette.Add(new Color32(0, 129, 145, 255));

        //#ffc0c1
        //rgb(255, 192, 193)
        Palette.Add(new Color32(255, 192, 193, 255));

        //#c5c2bb
        //rgb(197, 194, 187)
        Palette.Add(new Color32(197, 194, 187, 255));

        //#e96175
        //rgb(233, 97, 117)
        Palette.Add(new Color32(233, 97, 117, 255));

        //#0094b2
        //rgb(0, 148, 178)
        Palette.Add(new Color32(0, 148, 178, 255));

        //#ef997e
        //rgb(239, 153, 126)
        Palette.Add(new Color32(239, 153, 126, 255));

        //#dcd5cf
        //rgb(220, 213, 207)
        Palette.Add(new Color32(220, 213, 207, 255));

        //#ff59ae
        //rgb(255, 89, 174)
        Palette.Add(new Color32(255, 89, 174, 255));

        //#92d4e0
        //rgb(146, 212, 224)
        Palette.Add(new Color32(146, 212, 224, 255));

        //#f4c2b9
        //rgb(244, 194, 185)
        Palette.Add(new Color32(244, 194, 185, 255));

        //#e4e3e8
        //rgb(228, 227, 232)
        Palette.Add(new Color32(228, 227, 232, 255));

        //#e3008d
        //rgb(227, 0, 141)
        Palette.Add(new Color32(227, 0, 141, 255));

        //#006b65
        //rgb(0, 107, 101)
        Palette.Add(new Color32(0, 107, 101, 255));

        //#ffb28a
        //rgb(255, 178, 138)
        Palette.Add(new Color32(255, 178, 138, 255));

        //#a8afb5
        //rgb(168, 175, 181)
        Palette.Add(new Color32(168, 175, 181, 255));

        //#ab1a53
        //rgb(171, 26, 83)
        Palette.Add(new Color32(171, 26, 83, 255));

        //#019064
        //rgb(1, 144, 100)
        Palette.Add(new Color32(1, 144, 100, 255));

        //#cc6952
        //rgb(204, 105, 82)
        Palette.Add(new Color32(204, 105, 82, 255));

        //#78777c
        //rgb(120, 119, 124)
        Palette.Add(new Color32(120, 119, 124, 255));

        //#ff9ede
        //rgb(255, 158, 222)
        Palette.Add(new Color32(255, 158, 222, 255));

        //#01ae9a
        //rgb(1, 174, 154)
        Palette.Add(new Color32(1, 174, 154, 255));

        //#9a5546
        //rgb(154, 85, 70)
        Palette.Add(new Color32(154, 85, 70, 255));

        //#162e38
        //rgb(22, 46, 56)
        Palette.Add(new Color32(22, 46, 56, 255));

        //#f3b7d3
        //rgb(243, 183, 211)
        Palette.Add(new Color32(243, 183, 211, 255));

        //#00a587
        //rgb(0, 165, 135)
        Palette.Add(new Color32(0, 165, 135, 255));

        //#d77e2e
        //rgb(215, 126, 46)
        Palette.Add(new Color32(215, 126, 46, 255));

        //#020202
        //rgb(2, 2, 2)
        Palette.Add(new Color32(2, 2, 2, 255));
        // Must run after every addition. Running it a second time would regroup the already
        // rebuilt list, fixed entries included.
        Fix4Rows();
    }

    /// <summary>
    /// Transposes the list by treating it as rows of four, where entry i*4 + c is column c of row
    /// i. It gathers column 0 of every row, then columns 1, 2 and 3. With 80 colors, Count / 4
    /// gives 20 rows. Old indices 0, 4, …, 76 become the first twenty, then 1, 5, …, 77 follow. If
    /// Count were not a multiple of four, the integer division would drop the trailing leftover
    /// colors. On an empty list only the fixed entries remain.
    /// </summary>
    private void Fix4Rows()
    {
        // Holds the regrouped colors while Palette is rebuilt, since the original list is
        // discarded below.
        List<Color32> _temp = new List<Color32>();
        // Count is read from the original list, which stays unchanged until all four passes
        // finish.
        for (int i = 0; i < Palette.Count / 4; i++)
        {
            _temp.Add(Palette[i * 4]);
        }
        for (int i = 0; i < Palette.Count / 4; i++)
        {
            _temp.Add(Palette[i * 4 + 1]);
        }
        for (int i = 0; i < Palette.Count / 4; i++)
        {
            _temp.Add(Palette[i * 4 + 2]);
        }
        for (int i = 0; i < Palette.Count / 4; i++)
        {
            _temp.Add(Palette[i * 4 + 3]);
        }
        // Assigns a fresh list instead of clearing, and from here on the original order exists
        // only through _temp.
        Palette = new List<Color32>();
        // Index 0 has alpha 0, so it is fully transparent, unlike every color the constructor
        // added.
        Palette.Add(new Color32(02, 02, 02, 000));
        Palette.Add(new Color32(231, 09, 65, 255));//R
        Palette.Add(new Color32(255, 132, 34, 255));//O
        Palette.Add(new Color32(250, 230, 110, 255));//Y
        Palette.Add(new Color32(200, 225, 120, 255));//GY
        Palette.Add(new Color32(05, 160, 105, 255));//G

        // Four more fixed colors, at indices 6 to 9, placed before the near-white and near-black
        // entries.
        Palette.Add(new Color32(120, 215, 235, 255));
        Palette.Add(new Color32(0, 100, 255, 255));
        Palette.Add(new Color32(130, 90, 160, 255));
        Palette.Add(new Color32(175, 90, 60, 255));

        // Index 10 is near-white and index 11 is opaque near-black. Index 12 then repeats the
        // transparent value of index 0.
        Palette.Add(new Color32(254, 254, 254, 255));
        Palette.Add(new Color32(02, 02, 02, 255));
        Palette.Add(new Color32(02, 02, 02, 000));
        // Appends the regrouped colors after the 13 fixed entries. Old index 0 (white) goes to 13,
        // old index 4 to 14, old index 1 to 33, and old index 79 (020202) to 92, giving 93 entries
        // in total.
        for (int i = 0; i < _temp.Count; i++)
        {
            Palette.Add(_temp[i]);
        }
    }
}
