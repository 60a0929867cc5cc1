/*
 * Fills the static NewGlobalMap cell arrays from a text map in Resources. Every cell of the 140 by
 * 70 grid is reset first. Each line is then split on spaces and dispatched on its first word, so
 * lines with any other first word are skipped. A grid line reads the rows that follow it itself,
 * while tile and location lines each fill one cell. CurrentMapNumber is set before parsing, and a
 * global load runs after it.
 */
using UnityEngine;

public class MapLoader : MonoBehaviour
{
    public static MapLoader singletone;

    void Awake()
    {
        singletone = this;
    }

    // Карта из Resources/Maps/Map<номер>:
    // grid X Y ROWS - участок сетки с клетки X,Y, ROWS строк сверху (север) вниз: . вода, ~ высокая волна, # суша
    // tile X Y INDEX ROTATE SCALE OFFSETX OFFSETY COLLIDER UP DOWN LEFT RIGHT - кусок суши (CONT_INDEX) в клетке
    // location X Y NAME ROTATE - локация из Resources/Locations в клетке
    public void LOAD_MAP(int MapNumber)
    {
        NewGlobalMap.CurrentMapNumber = MapNumber;

        // The reset covers the whole grid because the file sets only the cells it lists; without
        // it, values from the previous map would remain.
        for (int i = 0; i < 140; i++)
        {
            for (int j = 0; j < 70; j++)
            {
                NewGlobalMap.grid[i, j] = 0;
                NewGlobalMap.waterIndex[i, j] = false;
                NewGlobalMap.prefIndex[i, j] = 0;
                NewGlobalMap.prefLocation[i, j] = string.Empty;
                NewGlobalMap.prefRotate[i, j] = 0;
                NewGlobalMap.prefScale[i, j] = 1;
                NewGlobalMap.prefOffsetX[i, j] = 0;
                NewGlobalMap.prefOffsetY[i, j] = 0;
                NewGlobalMap.prefCollider[i, j] = false;
                NewGlobalMap.prefQ_UP[i, j] = false;
                NewGlobalMap.prefQ_DOWN[i, j] = false;
                NewGlobalMap.prefQ_LEFT[i, j] = false;
                NewGlobalMap.prefQ_RGHT[i, j] = false;
            }
        }

        TextAsset t_map = Resources.Load("Maps/Map" + MapNumber.ToString()) as TextAsset;
        string[] lines = t_map.text.Split('\n');
        for (int l = 0; l < lines.Length; l++)
        {
            // Trim strips the trailing '\r' of CRLF files, so the first word compares equal to the
            // keyword.
            string[] w = lines[l].Trim().Split(' ');
            if (w[0] == "grid")
            {
                int X = int.Parse(w[1]);
                int Y = int.Parse(w[2]);
                int rows = int.Parse(w[3]);
                for (int r = 0; r < rows; r++)
                {
                    string cells = lines[l + 1 + r].Trim();
                    // Rows run north to south, so the first row lands on the highest y; with Y 10
                    // and 3 rows, r 0 writes y 12 and r 2 writes y 10.
                    int y = Y + rows - 1 - r;
                    for (int c = 0; c < cells.Length; c++)
                    {
                        // Only '#' counts as land. '~' marks high wave, and any other character,
                        // '.' included, is plain water.
                        NewGlobalMap.grid[X + c, y] = cells[c] == '#' ? 1 : 0;
                        NewGlobalMap.waterIndex[X + c, y] = cells[c] == '~';
                    }
                }
                // Skips the rows just read; the loop's own increment then moves to the line after
                // the last row.
                l += rows;
            }
            else if (w[0] == "tile")
            {
                int x = int.Parse(w[1]);
                int y = int.Parse(w[2]);
                NewGlobalMap.prefIndex[x, y] = int.Parse(w[3]);
                NewGlobalMap.prefRotate[x, y] = int.Parse(w[4]);
                // Before float.Parse, the decimal separator in the text is swapped using
                // H_Core.rep_it and rep_on.
                NewGlobalMap.prefScale[x, y] = float.Parse(w[5].Replace(H_Core.rep_it, H_Core.rep_on));
                NewGlobalMap.prefOffsetX[x, y] = float.Parse(w[6].Replace(H_Core.rep_it, H_Core.rep_on));
                NewGlobalMap.prefOffsetY[x, y] = float.Parse(w[7].Replace(H_Core.rep_it, H_Core.rep_on));
                NewGlobalMap.prefCollider[x, y] = w[8] == "1";
                NewGlobalMap.prefQ_UP[x, y] = w[9] == "1";
                NewGlobalMap.prefQ_DOWN[x, y] = w[10] == "1";
                NewGlobalMap.prefQ_LEFT[x, y] = w[11] == "1";
                NewGlobalMap.prefQ_RGHT[x, y] = w[12] == "1";
            }
            else if (w[0] == "location")
            {
                int x = int.Parse(w[1]);
                int y = int.Parse(w[2]);
                NewGlobalMap.prefLocation[x, y] = w[3];
                // Tile and location lines share prefRotate, so when both give one cell, the later
                // line wins.
                NewGlobalMap.prefRotate[x, y] = int.Parse(w[4]);
            }
        }

        // положение корабля и туман этой карты
        H_Core.GLOBAL_LOAD(false, false, true, false);
    }
}
