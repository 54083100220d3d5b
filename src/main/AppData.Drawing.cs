/*
 * Draws the game's screen pieces: boxes, rounded rectangles, beveled boxes, scroll bars, and
 * sprites taken from Seb frames. Most of the Seb helpers read the same per-sprite int rows. Column
 * 1 is the image index, 2–5 are the source rectangle, 6–7 are the draw offset, and 8–9 are flip
 * bits. DrawHuman builds vehicles and characters from several image sets, tinting them by team
 * color and mirroring them when asked. Popup messages are stored as object arrays that
 * AddPopupMessage fills and DrawPopupMessage stacks and animates upward from a bottom edge. The
 * file also has static helpers for rectangle hits, comma-grouped numbers and a shared random
 * source.
 */
using System;
using game;
using ext.lib;
using cfg;
using kairo.unity.ui;
using kairo.unity.util;
using kairo.unity.form;
using surface;
using java.lang;
using java.util;
using kairo.unity;
namespace main
{
public partial class AppData
{
    /// <summary>
    /// Fills the box from (BoxX1,BoxY1) to (BoxX2,BoxY2) in light grey and draws a dark and a
    /// mid-grey outline inside it. It then draws four corner frames of resCom_.seb[2], starting at
    /// frame head, clockwise from the top-left corner; the caller passes the first of four
    /// consecutive frames.
    /// </summary>
    public void DrawBox(Graphics g, int BoxX1, int BoxY1, int BoxX2, int BoxY2, int head)
    {
        int dw = BoxX2 - BoxX1;
        int dh = BoxY2 - BoxY1;
        g.SetColor(Graphics.GetColorOfRGB(238, 238,
            238));
        g.FillRect(BoxX1, BoxY1, dw, dh);
        g.SetColor(Graphics.GetColorOfRGB(102, 102,
            102));
        // DrawRect takes width minus one so that the right and bottom strokes stay inside the
        // filled area; the second outline is inset by one pixel and shrunk by three.
        g.DrawRect(BoxX1, BoxY1, dw - 1, dh - 1);
        g.SetColor(Graphics.GetColorOfRGB(153, 153, 153));
        g.DrawRect(BoxX1 + 1, BoxY1 + 1, dw - (2 + 1),
            dh - (2 + 1));
        resCom_.seb[2].DrawFrame(g, BoxX1, BoxY1, resCom_.img, head, -1);
        resCom_.seb[2].DrawFrame(g, BoxX2, BoxY1, resCom_.img, head + 1, -1);
        resCom_.seb[2].DrawFrame(g, BoxX2, BoxY2, resCom_.img, head + 2, -1);
        resCom_.seb[2].DrawFrame(g, BoxX1, BoxY2, resCom_.img, head + 3, -1);
    }

    /// <summary>
    /// Draws a rounded-rectangle outline. Four straight edges run between the corners, and four
    /// 90-degree arcs of diameter 2r sit in the corner squares. For example, with x=0, w=100 and
    /// r=8, the top edge runs from 8 to 92, and the top-right arc's box starts at 84.
    /// </summary>
    public void DrawArcRect(Graphics g, int x, int y, int w, int h, int r)
    {
        int r2 = r * 2;
        g.DrawLine(x, y + r, x, y + h - r, 1);
        g.DrawLine(x + w, y + r, x + w, y + h - r, 1);
        g.DrawLine(x + r, y, x + w - r, y, 1);
        g.DrawLine(x + r, y + h, x + w - r, y + h, 1);
        g.DrawArc(x, y, r2, r2, 90, 90, 1);
        g.DrawArc(x, y + h - r2, r2, r2, 180, 90, 1);
        g.DrawArc(x + w - r2, y, r2, r2, 0, 90, 1);
        g.DrawArc(x + w - r2, y + h - r2, r2, r2, 270, 90, 
            1);
    }

    /// <summary>
    /// Fills a rounded rectangle as five rectangles (a central block plus four edge strips r thick)
    /// and four quarter pies in the corners. Width and height below 2r give negative strip sizes,
    /// so callers should keep w and h at least 2r.
    /// </summary>
    public void FillArcRect(Graphics g, int x, int y, int w, int h, int r)
    {
        int r2 = r * 2;
        g.FillRect(x, y + r, r, h - r2);
        g.FillRect(x + w - r, y + r, r, h - r2);
        g.FillRect(x + r, y, w - r2, r);
        g.FillRect(x + r, y + h - r, w - r2, r);
        g.FillRect(x + r, y + r, w - r2, h - r2);
        g.FillArc(x, y, r2, r2, 90, 90);
        g.FillArc(x, y + h - r2, r2, r2, 180, 90);
        g.FillArc(x + w - r2, y, r2, r2, 0, 90);
        g.FillArc(x + w - r2, y + h - r2, r2, r2, 270, 90);
    }
    /// <summary> 角を丸めたボックスを描く 
    /// </summary>
    public void DrawFillArcRect(Graphics g, int x, int y, int w, int h, int r, int r0, int g0, int b0, int r1, int g1, int b1)
    {
        g.SetColor(Graphics.GetColorOfRGB(r0, g0, b0));
        FillArcRect(g, x + 1, y + 1, w - 2, h - 2, r);
        g.SetColor(Graphics.GetColorOfRGB(r1, g1, b1));
        DrawArcRect(g, x, y, w - 1, h - 1, r);
    }
    /// <summary>
    /// Same as the RGB overload, but takes ready-made color values that are passed straight to
    /// SetColor.
    /// </summary>
    public void DrawFillArcRect(Graphics g, int x, int y, int w, int h, int r, int color1, int color2)
    {
        g.SetColor(color1);
        FillArcRect(g, x + 1, y + 1, w - 2, h - 2, r);
        g.SetColor(color2);
        DrawArcRect(g, x, y, w - 1, h - 1, r);
    }
    /// <summary> 立体的な(浮き出した感じのする)ボックスを描く 
    /// </summary>
    public void Draw3DBox(Graphics g, int offset_x, int offset_y, int width, int height, 
        int[][] colors)
    {
        int x = offset_x;
        int y = offset_y;
        int w = width;
        int h = height;
        g.SetColor(Graphics.GetColorOfRGB(colors[0][0], colors[0][1], colors[0][2]));
        g.DrawRect(x, y, w - 1, h - 1);
        int x2 = offset_x + 1;
        int y2 = offset_y + 1;
        int w2 = width - 2;
        int h2 = height - 2;
        g.SetColor(Graphics.GetColorOfRGB(colors[2][0], colors[2][1], colors[2][2]));
        g.DrawLine(x2, y2, x2 + w2 - 1, y2, 1);
        g.DrawLine(x2, y2 + 1, x2, y2 + h2 - 2, 1);
        g.SetColor(Graphics.GetColorOfRGB(colors[3][0], colors[3][1], colors[3][2]));
        g.DrawLine(x2, y2 + h2 - 1, x2 + w2 - 1, y2 + h2 - 1, 1);
        g.DrawLine(x2 + w2 - 1, y2 + 1, x2 + w2 - 1, y2 + h2 - 2, 
            1);
        int x3 = offset_x + 2;
        int y3 = offset_y + 2;
        int w3 = width - 4;
        int h3 = height - 4;
        g.SetColor(Graphics.GetColorOfRGB(colors[1][0], colors[1][1], colors[1][2]));
        g.FillRect(x3, y3, w3, h3);
    }

    public bool IsTopForm(FormBase formBase)
    {
        // Compares by reference, so this is true only when the very same form instance is on top
        // of the FormManager stack.
        form.FormManager formManager = form.FormManager.GetInstance();
        return formBase == formManager.GetTopForm();
    }

    public int DrawSeb(Graphics g, int x, int y, Seb seb, Image[] imgs, int frame, 
        int w1000, int h1000)
    {
        return DrawSeb(g, x, y, seb, imgs, frame, w1000, h1000, -1, -1);
    }
    public int DrawSeb(Graphics g, int x, int y, Seb seb, Image[] imgs, int frame, 
        int w1000, int h1000, int maxWidth, int maxHeight)
    {
        // Returns the rightmost x reached by any drawn sprite; if nothing is drawn, it returns the
        // starting x.
        int ret = x;
        // w1000 and h1000 are scale factors in thousandths (1000 is full size), clamped to
        // 0..1000. A zero in either direction draws nothing.
        w1000 = AppData.Clamp(w1000, 0, 1000);
        h1000 = AppData.Clamp(h1000, 0, 1000);
        if (w1000 <= 0 || h1000 <= 0) return ret;
        int[][] sprites = seb.GetSprites(frame);
        foreach (int[] sprite in sprites)
        {
            if (sprite[1] < 0) continue;
            // maxWidth and maxHeight of -1 mean the sprite's own size; any other value replaces
            // the size for every sprite in the frame.
            int sw = maxWidth;
            int sh = maxHeight;
            if (sw == -1) sw = sprite[4];
            if (sh == -1) sh = sprite[5];
            Image image = imgs[sprite[1]];
            // Scaling (size - 1) and then adding one makes full scale give exactly the source
            // size, and any positive scale gives at least one pixel. For example, with a size of
            // 100 and w1000=500, 99*500/1000 = 49, which becomes 50. With w1000=1000 the result is
            // 100.
            int sw1000 = (sw - 1) * w1000 / 1000;
            int sh1000 = (sh - 1) * h1000 / 1000;
            if (w1000 > 0) sw1000++;
            if (h1000 > 0) sh1000++;
            g.DrawImage(image, x + sprite[6], y + sprite[7], sprite[2], sprite[3], 
                sw1000, sh1000);
            // The right edge uses the unreduced size, so with the numbers above it is x + offset +
            // 50.
            int spriteRight = x + sprite[6] + sw * w1000 / 1000;
            if (ret < spriteRight) ret = spriteRight;
        }
        return ret;
    }
    
    /// <summary>
    /// Picks the ucnt-th tile to the right of each sprite's source cell, stepping by the sprite
    /// width, and falls back to the base cell when that tile would reach the image's right edge.
    /// For example, with source x 0, width 16 and image width 64, ucnt 2 reads x=32 because 0+32+16
    /// &lt; 64. ucnt 3 gives 64, which is not less than 64, so the tile at x=0 is drawn instead.
    /// </summary>
    public void DrawSebU(Graphics g, int x, int y, Seb seb, Image[] imgs, int frame, int ucnt)
    {
        int[][] sprites = seb.GetSprites(frame);
        foreach (int[] sprite in sprites)
        {
            Image image = imgs[sprite[1]];
            if (sprite[2] + ucnt * sprite[4] + sprite[4] < image.GetWidth()) 
                //[0]ｘを描くのでx + sprite[6] - 1は不要。[1]からが必要なので+sprite[4]
            {
                g.DrawImage(image, x + sprite[6], y + sprite[7], sprite[2] + ucnt * 
                    sprite[4], sprite[3], 
                    sprite[4], sprite[5]);
            }
            else
            {
                g.DrawImage(image, x + sprite[6], y + sprite[7], sprite[2], sprite[3], 
                    sprite[4], sprite[5]);
            }
        }
    }
    public void DrawSebU(Graphics g, int x, int y, Seb seb, Image[] imgs, int frame, 
        int layer, int ucnt)
    {
        // Same tile stepping as the other DrawSebU overload, but only for one layer of the frame,
        // fetched with GetSprite.
        int[] sprite = seb.GetSprite(frame, layer);
        Image image = imgs[sprite[1]];
        if (sprite[2] + ucnt * sprite[4] + sprite[4] < image.GetWidth())
        {
            g.DrawImage(image, x + sprite[6], y + sprite[7], sprite[2] + ucnt * 
                sprite[4], sprite[3], 
                sprite[4], sprite[5]);
        }
        else
        {
            g.DrawImage(image, x + sprite[6], y + sprite[7], sprite[2], sprite[3], 
                sprite[4], sprite[5]);
        }

    }
    /// <summary>
    /// The vertical version of DrawSebU: it steps down by sprite height vcnt times and falls back
    /// to the base cell when the tile would reach the image's bottom edge.
    /// </summary>
    public void DrawSebV(Graphics g, int x, int y, Seb seb, Image[] imgs, int frame
        , int vcnt)
    {
        int[][] sprites = seb.GetSprites(frame);
        foreach (int[] sprite in sprites)
        {
            Image image = imgs[sprite[1]];
            if (sprite[3] + vcnt * sprite[5] + sprite[5] < image.GetHeight()) 
                //[0]ｘを描くのでx + sprite[6] - 1は不要。[1]からが必要なので+sprite[4]
            {
                g.DrawImage(image, x + sprite[6], y + sprite[7], sprite[2], sprite[3] + 
                    vcnt * sprite[5], sprite[4], 
                    sprite[5]);
            }
            else
            {
                g.DrawImage(image, x + sprite[6], y + sprite[7], sprite[2], sprite[3], 
                    sprite[4], sprite[5]);
            }
        }
    }
    /// <summary>
    /// Draws every sprite of the frame from one image. Sprites with a negative image index are
    /// skipped, but the index is not otherwise used.
    /// </summary>
    public void DrawSeb(Graphics g, int x, int y, Seb seb, Image img, int frame)
    {
        int[][] sprites = seb.GetSprites(frame);
        foreach (int[] sprite in sprites)
        {
            if (sprite[1] < 0) continue;
            g.DrawImage(img, x + sprite[6], y + sprite[7], sprite[2], sprite[3], 
                sprite[4], sprite[5]);
        }
    }
    /// <summary>
    /// Mirrors only the layout: each sprite is placed at x minus its offset minus its width, so the
    /// frame extends to the left of x. The pixels themselves are flipped only if the caller has set
    /// a flip mode.
    /// </summary>
    public void DrawSebReverse(Graphics g, int x, int y, Seb seb, int frame, Image[] 
        imgs)
    {
        int[][] sprites = seb.GetSprites(frame);
        foreach (int[] sprite in sprites)
        {
            if (sprite[1] < 0) continue;
            g.DrawImage(imgs[sprite[1]], x - sprite[6] - sprite[4], y + sprite[7], 
                sprite[2], sprite[3], 
                sprite[4], sprite[5]);
        }
    }
    public void DrawHuman(Graphics g, int x, int y, int sebId, int frame, Human human)
    {
        // Car-type humans get the tire image from their car (1 when there is none). Their
        // character index is moved into the 1000+ range, which the main DrawHuman treats as
        // vehicle data.
        int tire = 1;
        int chara = human.characterIndex_;
        if (human.type_ == Human.TYPE_CAR)
        {
            if (human.car_ != null) tire = human.car_.GetTire();
            if (chara < 1000) chara += 1000;
        }
        DrawHuman(g, x, y, sebId, frame, chara, 0, human.headDir_, human.color_, tire);
    }
    /// <summary>
    /// Uses the color of the first team by default; a plain character (below 1000) that belongs to
    /// a team uses that team's color instead. Head direction -1 keeps the sprite's own head cell.
    /// </summary>
    public void DrawHuman(Graphics g, int x, int y, int sebId, int frame, int chara)
    {
        int color = 0;
        if (teamData_ != null) color = teamData_[0].color_;
        if (chara < 1000)
        {
            if (characters_[chara % 1000].team_ != -1) color = 
                teamData_[characters_[chara % 1000].team_].color_;
        }
        DrawHuman(g, x, y, sebId, frame, chara, 0, -1, color, 0);
    }
    /// <summary>
    /// Same color choice as the overload above, with flag passed through.
    /// </summary>
    public void DrawHuman(Graphics g, int x, int y, int sebId, int frame, int chara, int flag)
    {
        int color = 0;
        if (teamData_ != null) color = teamData_[0].color_;
        if (chara < 1000)
        {
            if (characters_[chara % 1000].team_ != -1) color = 
                teamData_[characters_[chara % 1000].team_].color_;
        }
        DrawHuman(g, x, y, sebId, frame, chara, flag, -1, color, 0);
    }
    public void DrawHuman(Graphics g, int x, int y, int sebId, int frame, int chara, 
        int flag, int headDir, int color)
    {
        DrawHuman(g, x, y, sebId, frame, chara, flag, headDir, color, 0);
    }
    /// <summary>
    /// Flag checks used here: 2 mirrors the whole figure, 16 skips the aura, and 8 forces the
    /// character's base aura level. chara values of 1000 and above draw vehicle carData_[chara %
    /// 1000] from resVehicle_; smaller values draw a character from resBody_.
    /// </summary>
    public void DrawHuman(Graphics g, int x, int y, int sebId, int frame, int chara, 
        int flag, int headDir, int color, int tire)
    {
        // Flip mode is set once for the whole figure and reset at each exit path below, so
        // per-sprite flip bits are ignored while mirrored.
        if (BitUtil.Check(flag, 2))
        {
            g.SetFlipMode(1);
        }
        if (chara >= 1000)
        {
            data.CarData car = carData_[chara % 1000];
            int[][] sprites = resVehicle_.seb[sebId].GetSprites(frame);
            foreach (int[] sprite in sprites)
            {
                bool useLoseAlpha = false;
                // Per-sprite blending is applied only when the current render mode is the default
                // operator at full source ratio. That way, a caller's own blend mode is never
                // stacked with a sprite's blend.
                if (sprite[10] != 0 && g.GetRenderModeOperator() == 0 && g.GetRenderModeSrcRatio()
                    == 255)
                    useLoseAlpha = true;
                if (useLoseAlpha)
                {
                    // The alpha comes from the top byte of column 11. Mode 1 pairs it with 255 -
                    // alpha, mode 2 with 255, and mode 3 uses operator 2. Each push here is
                    // matched by a PopRenderMode, including on the skip path just below.
                    int a = (int) ((sprite[11] & 0xff000000L) >> 24 & 0xff);
                    if (sprite[10] == 1)
                    {
                        g.PushRenderMode(1, a, 
                            255 - a);
                    }
                    else if (sprite[10] == 2)
                    {
                        g.PushRenderMode(1, a, 
                            255);
                    }
                    else if (sprite[10] == 3)
                    {
                        g.PushRenderMode(2, a, 
                            255);
                    }
                }
                int sw = sprite[2];
                int sh = sprite[3];
                int toffx = sprite[6];
                int toffy = sprite[7];
                int body = sprite[1];
                if (body < 0)
                {
                    if (useLoseAlpha) g.PopRenderMode();
                    continue;
                }
                Image img = null;
                // An image index of 100 or more is replaced by the car's bodyResource_. Values
                // below 100 map to resVehicle_.img[10 + n]. Larger values pick a color variant, so
                // 103 with team color 2 gives imgVehicle_[3][2].
                if (body >= 100)
                {
                    body = car.bodyResource_;
                    if (body < 100)
                    {
                        body = 10 + body;
                        img = resVehicle_.img[body];
                    }
                    else
                    {
                        body %= 100;
                        img = imgVehicle_[body][color];
                    }
                    
                }
                else if (body == 0)
                {
                    // Index 0 is the tire slot, filled by the tire argument.
                    body = tire;
                    img = resVehicle_.img[body];
                }
                else
                {
                    img = resVehicle_.img[body];
                }
                if (BitUtil.Check(flag, 2))
                {
                    // When mirrored, the sprite is placed to the left of x by its offset plus its
                    // width, as in DrawSebReverse.
                    g.DrawImage(img, x - toffx - sprite[4], y + toffy, sw, sh, 
                        sprite[4], sprite[5]);
                }
                else
                {
                    // Column 8 adds 1 and column 9 adds 2 to the flip mode; the mode is reset
                    // after each sprite so it does not carry over.
                    int flip = sprite[8] * 1 + sprite[9] * 2;
                    if (flip != 0) { g.SetFlipMode(flip); }
                    g.DrawImage(img, x + toffx, y + toffy, sw, sh, sprite[4], sprite[5]);
                    if (flip != 0) { g.SetFlipMode(0); }
                }
                if (useLoseAlpha)
                {
                    g.PopRenderMode();
                }
            }
            if (BitUtil.Check(flag, 2))
            {
                g.SetFlipMode(0);
            }
            return;
        }
        data.Character hchara = characters_[chara]; //human
        // Mechanic characters use different body animation sets: 0→16, 1→8, 3→10 and 4→11.
        if (hchara.Check(data.Character.FLAG_TYPE_MECHANIC))
        {
            if (sebId == 0)
            {
                sebId = 16;
            }
            if (sebId == 1)
            {
                sebId = 8;
            }
            if (sebId == 3)
            {
                sebId = 10;
            }
            if (sebId == 4)
            {
                sebId = 11;
            }
        }
        // Head 29 swaps sets 20 and 17 for 22 and 23.
        if (hchara.head_ == 29)
        {
            if (sebId == 20)
            {
                sebId = 22;
            }
            else if (sebId == 17)
            {
                sebId = 23;
            }
        }
        int[][] bsprites = resBody_.seb[sebId].GetSprites(frame);
        if (!BitUtil.Check(flag, 16))
        {
            int aura_level = hchara.auraLevel_;
            // The active aura level overrides the base level unless flag 8 is set or no aura type
            // is in use. Level -1 means no aura.
            if (!BitUtil.Check(flag, 8) && hchara.useAuraType_ != -1)
            {
                aura_level = hchara.useAuraLevel_;
            }
            // No aura is drawn for sets 0, 27 and 21.
            if (aura_level != -1 && 
                sebId != 0 && sebId != 27 && 
                    sebId != 21)
            {
                form.FormManager fManager = form.FormManager.GetInstance();
                int xOffset = 0;
                int yOffset = 0;
                if (sebId == 2 || sebId == 5)
                {
                    // For sets 2 and 5, the aura follows the first sprite whose image index is 0
                    // or 1, shifted by (15,22). Frames 4–6 move it one pixel right and frame 7 one
                    // pixel up.
                    xOffset = 15;
                    yOffset = 22;
                    if (frame == 4 || 
                        frame == 5 || 
                        frame == 6)
                        xOffset += 1;
                    if (frame == 7)
                        yOffset -= 1;
                    for (int i = 0; i < bsprites.Length; i++)
                    {
                        if (bsprites[i][1] > 1) continue;
                        // The aura uses aura frames from 8 + 2 * level, alternating between the
                        // pair every two loop counts, because loopCounter_ / 2 % 2 runs 0,0,1,1.
                        // Level 1 therefore shows frames 10 and 11.
                        resCom_.DrawSeb(g, x + bsprites[i][6] + xOffset, y + bsprites[i][7] + 
                            yOffset, RESCOM_SEB_AURA, 
                            8 + aura_level * 2 + fManager.loopCounter_ / 2 % 2);
                        break;
                    }
                }
                else
                {
                    if (sebId == 3 || 
                        sebId == 4)
                        xOffset = -1;
                    if (sebId == 10 || sebId == 11 || sebId == 15)
                        xOffset = -1;
                    if (sebId == 18)
                        xOffset = 7;
                    // The other sets use aura frames from 2 * level, with the same alternation and
                    // small per-set x shifts.
                    resCom_.DrawSeb(g, x + xOffset, y + yOffset, RESCOM_SEB_AURA, aura_level * 
                        2 + fManager.loopCounter_ / 2 % 2);
                }
            }
        }
        //body
        for (int i = 0; i < bsprites.Length; i++)
        {
            int[] sprite = bsprites[i];
            int sw = sprite[2];
            int sh = sprite[3];
            int toffx = sprite[6];
            int toffy = sprite[7];
            int body = sprite[1];
            if (body < 0) continue;
            // Image indexes 0 and 1 take the isBody branch, which uses hchara.head_. Indexes of 10
            // and above take the isHead branch, which uses hchara.body_ when BODY_PARAMS[sebId][0]
            // is 0. Anything else is a fixed resBody_ image.
            bool isHead = body >= 10;
            bool isBody = body <= 1;
            Image img = null;
            if (isBody)
            {
                body = hchara.head_;
                // head_ below 100 indexes resHead_.img directly; 100 and above picks a team-color
                // variant from imgHead_.
                if (body < 100)
                {
                    body = 0 + body;
                    img = resHead_.img[body];
                }
                else
                {
                    body %= 100;
                    img = imgHead_[body][color];
                }
                if (headDir != -1)
                {
                    // When the set has a head set (BODY_PARAMS[sebId][2] is not -1), the head
                    // sprite comes from set headSeb + headDir, from its first index-0 sprite. The
                    // source rectangle and flip bits then come from that sprite, but the draw
                    // offset read above stays with the body sprite.
                    int headSeb = BODY_PARAMS[sebId][2];
                    if (headSeb != -1)
                    {
                        int[][] headSprites = resBody_.seb[headSeb + headDir].GetSprites(frame);
                        for (int headSpriteIndex = 0; headSpriteIndex < headSprites.Length; headSpriteIndex++)
                        {
                            if (headSprites[headSpriteIndex][1] != 0) continue;
                            sprite = headSprites[headSpriteIndex];
                            sw = sprite[2];
                            sh = sprite[3];
                            break;
                        }
                    }
                    else
                    {
                        // When there is no head set, the direction picks a 32-pixel column in
                        // cells under 128 by 128; headDir 2 reads from x=64.
                        if (sw < 128 && sh < 128) sw = headDir * 32;
                    }
                }
            }
            else if (isHead && BODY_PARAMS[sebId][0] == 0)
            {
                body = hchara.body_[0];
                // BODY_PARAMS[sebId][4] chooses which body_ entry to use, and -1 keeps body_[0].
                // Values below 100 map to resBody_.img[10 + n], and 100 and above pick a color
                // variant.
                int bodyPos = BODY_PARAMS[sebId][4];
                if (bodyPos != -1)
                {
                    body = hchara.body_[bodyPos];
                }
                if (body < 100)
                {
                    body = 10 + body;
                    img = resBody_.img[body];
                }
                else
                {
                    body %= 100;
                    img = imgBody_[body][color];
                }
            }
            else
            {
                img = resBody_.img[body];
            }
            if (BitUtil.Check(flag, 2))
            {
                g.DrawImage(img, x - toffx - sprite[4], y + toffy, sw, sh, 
                    sprite[4], sprite[5]);
                // Mechanics get a team-colored resCaps_ overlay drawn over the head area, with the
                // same rectangle.
                if (isBody && hchara.Check(data.Character.FLAG_TYPE_MECHANIC))
                    g.DrawImage(resCaps_.img[color], x - toffx - sprite[4], y + toffy, sw, sh, 
                        sprite[4], sprite[5]);
            }
            else
            {
                int flip = sprite[8] * 1 + sprite[9] * 2;
                if (flip != 0)
                {
                    g.SetFlipMode(flip);
                }
                g.DrawImage(img, x + toffx, y + toffy, sw, sh, sprite[4], sprite[5]);
                if (isBody && hchara.Check(data.Character.FLAG_TYPE_MECHANIC))
                    g.DrawImage(resCaps_.img[color], x + toffx, y + toffy, sw, sh, sprite[4
                        ], sprite[5]);
                if (flip != 0) { g.SetFlipMode(0); }
            }
        }
        if (BitUtil.Check(flag, 2))
        {
            g.SetFlipMode(0);
        }
    }
    public void DrawResident(Graphics g, int x, int y, int seb, int frame, int id)
    {
        // Image index -1 is skipped, and index 0 is replaced by id, so one animation can show any
        // resident. Each image is converted from bImgResident_ just for this draw and disposed
        // right after.
        int[][] sprites = resResident_.seb[seb].GetSprites(frame);
        foreach (int[] sprite in sprites)
        {
            int body = sprite[1];
            if (body == -1) continue;
            if (body == 0) body = id;
            int flip = sprite[8] * 1 + sprite[9]
                * 2;
            if (flip != 0) g.SetFlipMode(flip);
            try
            {
                Image img = bImgResident_[body].ToImage();
                g.DrawImage(img, x + sprite[6], y + sprite[7], sprite[2], sprite[3],
                    sprite[4], sprite[5]);
                if (img != null) img.Dispose();
                img = null;
            }
            catch (System.Exception e)
            {
                Log.Info(e);
            }
            if (flip != 0) g.SetFlipMode(0);
        }
    }
    public static bool ColRect(int x, int y, int left, int top, int right, int bottom)
    {
        // Strict comparisons leave out the edges: x equal to left or right counts as outside.
        return left < x && x < right && top < y && y < bottom;
    }
    public static bool ColRect(int left1, int top1, int right1, int bottom1, 
        int left2, int top2, int right2, int bottom2)
    {
        // The bounds are inclusive, so rectangles that share an edge count as overlapping. For
        // example, right1=10 with left2=10 returns true.
        if (right1 < left2 || bottom1 < top2 || left1 > right2 || top1 > bottom2)
            return false;
        return true;
    }
    public static string CommaSeparate(long value)
    {
        // Groups the digits of the absolute value in threes from the right, then puts the sign
        // back in front. For example, -1234567 gives "1,234,567", then "-1,234,567", and 999 gets
        // no comma.
        bool minus = value < 0;
        if (minus) value = -value;
        string baseText = string.Empty + value;
        string cominavalue = string.Empty;
        int ncnt = 0;
        for (int i = StringEx.Length(baseText) - 1; i >= 0; i--)
        {
            if (ncnt > 0 && ncnt % 3 == 0)
            {
                cominavalue = ',' + cominavalue;
            }
            cominavalue = StringEx.CharAt(baseText, i) + cominavalue;
            ncnt++;
        }
        if (minus)
        {
            cominavalue = "-" + cominavalue;
        }
        return cominavalue;
    }
    //return x, y, w, h
    public int[] GetBRectSeb(Seb seb, int x, int y, int frame)
    {
        // Returns x, y, width and height, with the frame's bounding-rect position shifted by
        // (x,y). The same getBRectSeb_tmp array is reused on every call, so callers must copy the
        // values before calling again.
        short[] brect = seb.GetBoundingRect(frame);
        getBRectSeb_tmp[0] = x + brect[0];
        getBRectSeb_tmp[1] = y + brect[1];
        getBRectSeb_tmp[2] = brect[2];
        getBRectSeb_tmp[3] = brect[3];
        return getBRectSeb_tmp;
    }
    public void DrawVerticalScroll(Graphics g, int x, int y, int w, int h, int value, 
        int maximum, int largeChange)
    {
        // Raising maximum to at least largeChange - 1 keeps the thumb from being larger than the
        // track.
        if (maximum < largeChange - 1) maximum = largeChange - 1;
        g.SetColor(Graphics.GetColorOfRGB(196, 27, 121));
        g.FillRect(x + 1, y, 1, h - 2);
        g.FillRect(x, y, w, 1);
        g.FillRect(x, y - 1 + h - 2, w, 1);
        if (maximum < 0) maximum = 0;
        h -= 2;
        // The thumb position and length are in proportion to value and largeChange over maximum +
        // 1. For example, with h=102 (a 100-pixel track), maximum 9, largeChange 5 and value 5, sy
        // is y+50 and sh is 50. A thumb that would pass the end is clipped, and one with no length
        // is not drawn.
        int sy = y + value * h / (maximum + 1);
        int sh = largeChange * h / (maximum + 1);
        if ((sy + sh) > (y + h)) sh = y + h - sy;
        if (sh <= 0) return;
        g.SetColor(Graphics.GetColorOfRGB(231, 30, 
            130));
        g.FillRect(x, sy, w, sh);
        g.SetColor(Graphics.GetColorOfRGB(196, 27, 121));
        // The four single pixels at the thumb's corners are drawn in the track color, which rounds
        // the thumb slightly.
        g.FillRect(x, sy, 1, 1);
        g.FillRect(x + w - 1, sy, 1, 1);
        g.FillRect(x, sy + sh - 1, 1, 1);
        g.FillRect(x + w - 1, sy + sh - 1, 1, 1);
    }

    public void DrawHorizontallScroll(Graphics g, int x, int y, int w, int h, int value, int maximum, int largeChange)
    {
        // Works like DrawVerticalScroll, except that the full width w is used for the track
        // length, with no two-pixel reduction.
        if (maximum < largeChange - 1) maximum = largeChange - 1;
        g.SetColor(Graphics.GetColorOfRGB(196, 27, 121));
        g.FillRect(x, y + 1, w - 2, 1);
        g.FillRect(x, y, 1, h);
        g.FillRect(x - 1 + w - 2, y, 1, h);
        if (maximum < 0) maximum = 0;
        int sx = x + value * w / (maximum + 1);
        int sw = largeChange * w / (maximum + 1);
        if ((sx + sw) > (x + w)) sw = x + w - sx;
        if (sw <= 0) return;
        g.SetColor(Graphics.GetColorOfRGB(231, 30, 
            130));
        g.FillRect(sx, y, sw, h);
        g.SetColor(Graphics.GetColorOfRGB(196, 27, 121));
        g.FillRect(sx, y, 1, 1);
        g.FillRect(sx, y + h - 1, 1, 1);
        g.FillRect(sx + sw - 1, y, 1, 1);
        g.FillRect(sx + sw - 1, y + h - 1, 1, 1);
    }
    public static void Randomize(long seed)
    {
        // Re-seeding the shared static random makes every later Random call from any caller repeat
        // the same sequence.
        random.SetSeed(seed);
    }
    public static int Random(int n) 
    {
        // The remainder has the sign of NextInt, so Abs turns it into 0..n-1 for a positive n.
        return JMath.Abs(random.NextInt() % n);
    }
    public void ClearPopupMessages()
    {
        popupMessages_.RemoveAllElements();
    }
    public void AddPopupMessage(int id, string msg)
    {
        // Shorter overloads use key -1, start -1, animation on and no character. The two shortest
        // default length to 44.
        AddPopupMessage(id, msg, -1, -1, 44, 0, true, -1, null);
    }
    public void AddPopupMessage(int id, string msg, int wait)
    {
        AddPopupMessage(id, msg, -1, -1, 44, wait, true, -1, null);
    }
    public void AddPopupMessage(int id, string msg, int start, int length)
    {
        AddPopupMessage(id, msg, -1, start, length, 0, true, -1, null);
    }
    public void AddPopupMessage(int id, string msg, int key, int start, int length, int wait)
    {
        AddPopupMessage(id, msg, key, start, length, wait, true, -1, null);
    }
    public void AddPopupMessage(int id, string msg, int key, int start, int length, int wait, bool isAnimation)
    {
        AddPopupMessage(id, msg, key, start, length, wait, isAnimation, -1, null);
    }
    public void AddPopupMessage(int id, string msg, int key, int start, int length, int wait, bool isAnimation, int character)
    {
        AddPopupMessage(id, msg, key, start, length, wait, isAnimation, character, null);
    }
    public void AddPopupMessage(int id, string msg, int key, int start, int length, int wait, bool isAnimation, int character, int[] arg)
    {
        // A message whose text matches one already queued is not added again. The existing entry's
        // start is moved back to the smaller of the two values, so a repeat can restart its
        // animation but never delays it.
        for (int i = 0; i < popupMessages_.Size(); i++)
        {
            object[] popupMessage = (object[]) popupMessages_.ElementAt(i);
            TextLayout text = (TextLayout) popupMessage[0];
            if (text.GetText().Equals(msg))
            {
                int[] popupDesc = (int[]) popupMessage[1];
                if (popupDesc[0] > start) popupDesc[0] = start;
                return;
            }
        }
        TextLayout t = new TextLayout();
        t.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
        t.SetText(msg);
        t.Flush();
        // Each entry holds the laid-out text, a descriptor {start, id/type, length, key, wait,
        // animation flag, character index}, and the optional arg array.
        popupMessages_.AddElement(new object[] {t, 
            new int[] {start, id, length, key, wait, isAnimation ? 1 : 0, character
            }, arg});

    }
    public void RemovePopupMessages(int key)
    {
        // Walks backwards so removing an element does not skip the next one.
        for (int i = popupMessages_.Size() - 1; i >= 0; i--)
        {
            object[] popupMessage = (object[]) popupMessages_.ElementAt(i);
            if (((int[]) popupMessage[1])[3] == key)
            {
                popupMessages_.RemoveElementAt(i);
            }
        }
    }
    public void DrawPopupMessage(Graphics g, int bottom)
    {
        DrawPopupMessage(g, bottom, false);
    }
    public void DrawPopupMessage(Graphics g, int bottom, bool fukidashi)
    {
        GameView gv = GameView.GetInstance();
        GamePad gp = GamePad.GetInstance();
        // The first pass works out each visible message's height and subtracts it from bottom, so
        // maxHeight ends as the top of the stack. Messages with a positive wait are skipped.
        int[] popupH = new int[popupMessages_.Size()];
        int maxHeight = bottom;
        for (int i = 0; i < popupMessages_.Size(); i++)
        {
            object[] popupMessage = (object[]) popupMessages_.ElementAt(i);
            int[] popupDesc = (int[]) popupMessage[1];
            if (popupDesc[4] > 0) continue;
            int start = popupDesc[0];
            // With animation on, start works as a frame counter over 16 + length frames: the
            // height grows over frames 0–8 and shrinks over the last 8. For example, with ph=19
            // and start=4, the height is 19*4/8 = 9.
            int end = 16 + popupDesc[2];
            int ph = 19;
            // The entry at index 0 is slightly taller than the rest.
            if (i == 0) ph = 21;
            int shiftHeight = ph;
            if (popupDesc[5] == 1)
            {
                if (start <= 8)
                {
                    shiftHeight = ph * start / 8;
                }
                else if (start >= (end - 8 + 1))
                {
                    shiftHeight = ph * (end - start + 1) / 8;
                }
            }
            popupH[i] = shiftHeight;
            if (shiftHeight <= 0) continue;
            maxHeight -= shiftHeight;
        }
        int frameWidth = ClampMin(gv.GetGameWidth(), 
            240 + gv.GetSideSoftWidth() * 2);
        // The stack height plus 20 is handed to EndTempRender as the frame position.
        int frameY = bottom - maxHeight + 20;
        g = BeginTempRender(g);
        int sx = 0;
        if (GamePad.GetInstance().GetMode() == 2)
        {
            sx += gv.GetSideSoftWidth();
        }
        int frameWidth2 = frameWidth - gv.GetSideSoftWidth() * 2;
        // In pad mode 2, when the space between the side soft areas is narrower than 240, the
        // popups are drawn at 240 wide and scaled down by frameRate. The drawing origin then moves
        // into that scaled space.
        float frameRate = (float) (gv.GetGameWidth() - gv.GetSideSoftWidth() * 2) / 240;
        bool frameScaling = (gp.GetMode() == 2) &&
            frameRate < 1f;
        if (frameScaling)
        {
            int frameBottom = (int) (21 * (1f - frameRate)) + 1;
            maxHeight += frameBottom;
            g.PushMatrix(Matrix.Scale(frameRate, frameRate, 0, 0));
            g.BeginLocalCoordination(ref sx, ref maxHeight);
            frameWidth2 = 240;
        }
        try
        {
            // Draws from the last entry to the first, moving down by each height, so index 0 ends
            // up lowest, next to bottom.
            for (int i = popupMessages_.Size() - 1; i >= 0; i--)
            {
                object[] popupMessage = (object[]) popupMessages_.ElementAt(i);
                int[] popupDesc = (int[]) popupMessage[1];
                if (popupDesc[4] > 0) continue;
                int type = popupDesc[1];
                TextLayout t = (TextLayout) popupMessage[0];
                if (popupH[i] <= 0) continue;
                if (!fukidashi)
                {
                    // The bar is built from three scaled pieces of resCom_.seb[10] using the
                    // message type as the frame: a 10-pixel left cap, a 40-pixel right cap, and a
                    // stretched middle.
                    DrawSebScale(g, sx, maxHeight, 10, -1, resCom_.seb[10], type, 0, -1, 10, -1);
                    DrawSebScale(g, frameWidth2 - 40, maxHeight, 40, -1, resCom_.seb[10], type, 200, -1, 40, -1);
                    DrawSebScale(g, sx + 10, maxHeight, frameWidth2 - sx - 50, -1, resCom_.seb[10], type, 10, -1, 
                        190, -1);
                    if (type == 3)
                    {
                        // Types 3 and 4 show the message's character, clipped to an 18-pixel
                        // strip. Type 4 also draws the text and shifts the clip, figure and text
                        // by sx; type 3 draws the figure without text.
                        data.Character cha = characters_[popupDesc[6]];
                        g.ClipRect(0f, maxHeight + 2, MyConfig.GAMESCREEN_WIDTH, 
                            18f, true);
                        DrawHuman(g, 228, maxHeight + 20, 0, 0, 
                            cha.id_);
                        g.PopClip();
                    }
                    else if (type == 4)
                    {
                        data.Character cha = characters_[popupDesc[6]];
                        g.ClipRect(0 + sx, maxHeight + 2, MyConfig.GAMESCREEN_WIDTH, 
                            18f, true);
                        DrawHuman(g, 228 + sx, maxHeight + 20, 0, 0, 
                            cha.id_);
                        g.PopClip();
                        t.Draw(g, 8 + sx, maxHeight + 6);
                    }
                    else
                    {
                        t.Draw(g, 8 + sx, maxHeight + 6);
                    }
                }
                maxHeight += popupH[i];
            }
        }
        finally
        {
            // The matrix and local coordinates pushed for scaling are restored even if drawing
            // throws, so later drawing on g is not left scaled.
            if (frameScaling)
            {
                g.EndLocalCoordination();
                g.PopMatrix();
            }
        }
        EndTempRender(g, frameY);
    }
}
}
