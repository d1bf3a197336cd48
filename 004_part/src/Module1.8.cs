/*
 * Provides small helpers used across the program: pixel-format and character tests, an integer bit
 * reverser, a byte predictor, an in-place eight-value float transform, angle and interpolation
 * math, bitmap resizing, comparators, and many thin wrappers over native struct pointers. The
 * wrappers either forward the pointer to one other routine, store or copy the first pointer-sized
 * field, or compute an element address as a base pointer plus index times a fixed stride. The only
 * static fields written here are npi and nls, each by its own setter. Callers must pass valid
 * pointers, and the indexing helpers never check bounds.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Common;
using Lib;

internal partial class Module1
{
    /// <summary>
    /// Maps a bit depth to a per-pixel byte count: 8 gives 1, 16 grey gives 2, 24 gives 3 and 32
    /// gives 4. Any 15-bit depth, and any 16-bit depth that is not grey, gives 3 and sets *is_rgb16
    /// to 1. Any other depth gives 0.
    /// </summary>
    internal static unsafe int zbq(int bits_per_pixel, int is_grey, int* is_rgb16)
    {
        int result;
        // The out flag is optional, so a null pointer is skipped. When it is present it is cleared
        // first, so every path except the 15/16-bit colour one leaves it at 0.
        if (is_rgb16 != null)
        {
            *is_rgb16 = 0;
        }

        switch (bits_per_pixel)
        {
            case 8:
                {
                    result = 1;
                    break;
                }

            case 15:
            case 16:
                {
                    // A 15-bit depth is treated as colour even when is_grey is set. For example,
                    // (15, 1) returns 3 with the flag set, while (16, 1) returns 2.
                    if (bits_per_pixel == 15 || is_grey == 0)
                    {
                        if (is_rgb16 != null)
                        {
                            *is_rgb16 = 1;
                        }

                        // Returns at once instead of breaking, because the flag has to be set on
                        // this path only.
                        return 3;
                    }

                    result = 2;
                    break;
                }

            case 24:
            case 32:
                {
                    // Integer division turns 24 into 3 and 32 into 4.
                    result = bits_per_pixel / 8;
                    break;
                }

            default:
                {
                    result = 0;
                    break;
                }
        }

        return result;
    }

    internal static unsafe int zcq(stbi__context* s, int* x, int* y, int* comp)
    {
        return zcj(s, x, y, comp);
    }

    /// <summary>
    /// Returns 1 for the ASCII whitespace codes space, tab, line feed, vertical tab, form feed and
    /// carriage return, and returns 0 for everything else.
    /// </summary>
    internal static int zdd(sbyte c)
    {
        int result;
        switch (c)
        {
            case 32:
            case 9:
            case 10:
            case 11:
            case 12:
            case 13:
                {
                    result = 1;
                    break;
                }

            default:
                {
                    result = 0;
                    break;
                }
        }

        return result;
    }

    /// <summary>
    /// Returns 1 only for the ASCII digits '0' through '9', using a single unsigned range check.
    /// </summary>
    internal static int zdf(sbyte c)
    {
        int result;
        // Adding 208 and truncating to a byte moves '0' (48) to 0 and '9' (57) to 9. Every other
        // value lands above 9; for example ' ' (32) becomes 240 and -1 becomes 207.
        if (unchecked((byte)(c + 208)) <= 9U)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }

        return result;
    }

    internal static unsafe int zdi(stbi__context* s)
    {
        // Returns 1 only when zdh, called with three zero arguments, yields exactly 16.
        return zdh(s, 0L, 0L, 0L) == 16 ? 1 : 0;
    }

    /// <summary>
    /// The tests run in order and stop at the first success: zbh, then zcz, then the same zdh check
    /// that zdi uses.
    /// </summary>
    internal static unsafe int zdk(stbi__context* s)
    {
        if (zbh(s) != 0)
        {
            return 1;
        }

        if (zcz(s) != 0)
        {
            return 1;
        }

        return zdh(s, 0L, 0L, 0L) == 16 ? 1 : 0;
    }

    /// <summary>
    /// Stores the flag in the static field npi. Any int is accepted as given.
    /// </summary>
    internal static void stbi_flip_vertically_on_write(int flag)
    {
        npi = flag;
    }

    internal static unsafe void zdm(void* context, void* data, int size)
    {
        // Writes size elements of one byte each from data to the stream passed as context, so the
        // context must be an _iobuf pointer.
        fwrite(data, 1UL, unchecked((ulong)size), (_iobuf*)context);
    }

    /// <summary>
    /// Returns the lowest codebits bits of code in reverse order. Bits above codebits are ignored,
    /// and a zero count returns 0.
    /// </summary>
    internal static int zef(int code, int codebits)
    {
        int result = 0;
        if (codebits != 0)
        {
            do
            {
                codebits -= 1;
                // Each step moves the current lowest bit of code into the bottom of result, after
                // shifting result left. For example, code 6 (binary 110) with 3 bits goes 0, then
                // 1, then 3 (binary 011).
                result = result << 1 | code & 1;
                code >>= 1;
            }
            while (codebits != 0);
        }

        return result;
    }

    /// <summary>
    /// Predicts a value from three neighbours. It forms p = a + b - c, then returns whichever of a,
    /// b or c is closest to p, truncated to a byte.
    /// </summary>
    internal static byte zek(int a, int b, int c)
    {
        int p = a - c + b;
        int pb, pc;
        int pa = checked((int)Math.Abs(unchecked(p - a)));
        pb = checked((int)Math.Abs(unchecked(p - b)));
        pc = checked((int)Math.Abs(unchecked(p - c)));
        // Ties go to a first and then to b. For example, a=10, b=20, c=15 gives p=15 with
        // distances 5, 5 and 0, so c is returned. With a=10, b=10, c=10 every distance is 0, so a
        // is returned.
        if (pa <= pb & pa <= pc)
        {
            return unchecked((byte)a);
        }

        if (pb <= pc)
        {
            return unchecked((byte)b);
        }

        return unchecked((byte)c);
    }

    /// <summary>
    /// Transforms eight floats in place through the pointers. It first pairs the inputs from the
    /// outside in (d0/d7, d1/d6, d2/d5, d3/d4) into sums and differences. The even outputs come
    /// from the sums, and the odd outputs come from the differences scaled by fixed multipliers.
    /// </summary>
    internal static unsafe void zen(float* d0p, float* d1p, float* d2p, float* d3p, float* d4p, float* d5p, float* d6p, float* d7p)
    {
        float d0 = *d0p;
        float d1 = *d1p;
        float d2 = *d2p;
        float d3 = *d3p;
        float d4 = *d4p;
        float d5 = *d5p;
        float d6 = *d6p;
        float d7 = *d7p;
        // tmp0..tmp3 are the sums of the mirrored pairs and tmp4..tmp7 are their differences. Each
        // operation is widened to double and rounded back to float.
        float tmp0 = (float)((double)d7 + d0);
        float tmp7 = (float)((double)d0 - d7);
        float tmp1 = (float)((double)d6 + d1);
        float tmp6 = (float)((double)d1 - d6);
        float tmp2 = (float)((double)d5 + d2);
        float tmp5 = (float)((double)d2 - d5);
        float tmp3 = (float)((double)d4 + d3);
        float tmp4 = (float)((double)d3 - d4);
        float tmp10 = (float)((double)tmp3 + tmp0);
        float tmp13 = (float)((double)tmp0 - tmp3);
        float tmp11 = (float)((double)tmp2 + tmp1);
        // The DC-style terms come from the sums only: d0 is the total of all eight inputs and d4
        // is (d0+d7+d3+d4) minus (d1+d6+d2+d5).
        d0 = (float)((double)tmp11 + tmp10);
        d4 = (float)((double)tmp10 - tmp11);
        float z1 = (float)(((double)(float)((double)tmp1 - tmp2) + tmp13) * 0.7071067690849304);
        // tmp10 is reused here for a new value. Its earlier sum has already been used in d0 and
        // d4, so overwriting it is safe only after those two lines.
        tmp10 = (float)((double)tmp4 + tmp5);
        float tmp12 = (float)((double)tmp6 + tmp7);
        float z5 = (float)(((double)tmp10 - tmp12) * 0.3826834261417389);
        float z2 = (float)(tmp10 * 0.5411961078643799 + z5);
        float z4 = (float)(tmp12 * 1.3065630197525024 + z5);
        float z3 = (float)((double)tmp5 + tmp6) * 0.70710677f;
        float z11 = (float)((double)z3 + tmp7);
        float z13 = (float)((double)tmp7 - z3);
        *d5p = (float)((double)z13 + z2);
        *d3p = (float)((double)z13 - z2);
        *d1p = (float)((double)z11 + z4);
        *d7p = (float)((double)z11 - z4);
        *d0p = d0;
        *d2p = (float)((double)z1 + tmp13);
        *d4p = d4;
        *d6p = (float)((double)tmp13 - z1);
    }

    internal static unsafe void zer()
    {
        // Registers zes through _atexit_m so that it runs at process exit.
        _atexit_m(&zes);
    }

    internal static double cosDeg(double x)
    {
        // Scales the argument from degrees to radians before calling Math.Cos, so cosDeg(180)
        // gives -1.
        return Math.Cos(x * 0.017453292519943295d);
    }

    internal static double sinDeg(double x)
    {
        // Same degree-to-radian scaling as cosDeg. For example, sinDeg(90) gives 1.
        return Math.Sin(x * 0.017453292519943295d);
    }

    /// <summary>
    /// Returns v1 + (v2 - v1) * s. With v1=2, v2=6 and s=0.25 the result is 3. s is not clamped, so
    /// values outside 0..1 extrapolate.
    /// </summary>
    internal static float Lerpf(float v1, float v2, float s)
    {
        return (float)(((double)v2 - v1) * s + v1);
    }

    /// <summary>
    /// Inverse of Lerpf: (vC - v1) / (v2 - v1). With v1=2, v2=6 and vC=3 the result is 0.25. Equal
    /// endpoints divide by zero in double, which yields infinity or NaN rather than throwing.
    /// </summary>
    internal static float InvLerpf(float v1, float v2, float vC)
    {
        return (float)(((double)vC - v1) / ((double)v2 - v1));
    }

    internal static unsafe void zet(ModelInitThread* a)
    {
        // The thread argument is ignored; the method only calls yej.
        yej();
    }

    internal static void Error(AL_RC rc)
    {
    }

    /// <summary>
    /// Runs the cleanup in zgc first. If bit 0 of A_0 is set, it then frees the 1176-byte block.
    /// The same pointer is returned either way, so a caller that asked for the free must not use it
    /// afterwards.
    /// </summary>
    internal static unsafe void* zga(LightSource* a, uint A_0)
    {
        zgc(a);
        if ((A_0 & 1U) != 0U)
        {
            delete(a, 1176UL);
        }

        return a;
    }

    /// <summary>
    /// Same pattern as zga: sku cleans up, and bit 0 of A_0 decides whether the 824-byte block is
    /// freed.
    /// </summary>
    internal static unsafe void* zgb(MaterialParam* a, uint A_0)
    {
        sku(a);
        if ((A_0 & 1U) != 0U)
        {
            delete(a, 824UL);
        }

        return a;
    }

    internal static unsafe void zgf(RenderApp* a)
    {
    }

    internal static unsafe void zgs(RenderApp* a)
    {
    }

    /// <summary>
    /// Stores _This as the first pointer-sized field of a and returns a, so the call can be
    /// chained.
    /// </summary>
    internal static unsafe bk.__l2.bvl* zgx(bk.__l2.bvl* a, RenderApp* _This)
    {
        *(RenderApp**)a = _This;
        return a;
    }

    /// <summary>
    /// Nulls the first pointer-sized field of a and returns a. zgz and zha follow the same pattern
    /// for their types.
    /// </summary>
    internal static unsafe boost.scope_exit.aux.bwp* zgy(boost.scope_exit.aux.bwp* a)
    {
        *(void**)a = null;
        return a;
    }

    internal static unsafe boost.bwq* zgz(boost.bwq* a)
    {
        *(void**)a = null;
        return a;
    }

    internal static unsafe boost.bwt* zha(boost.bwt* a)
    {
        *(void**)a = null;
        return a;
    }

    internal static unsafe AL_RC zhu(RenderApp* a)
    {
        // The RenderApp pointer is not used. The int result of InitRender is passed through as an
        // AL_RC.
        return (AL_RC)InitRender();
    }

    internal static unsafe void zhz(RenderApp* a)
    {
    }

    internal static unsafe void zic(RenderApp* a, float A_0)
    {
        // The float argument is ignored. The method always raises RENDER_MORPH through zjo with a
        // zero ulong and a default last argument.
        zjo(a, global::Common.RenderEvents.eRenderEvent.RENDER_MORPH, 0UL, default);
    }

    internal static unsafe void zid(RenderApp* a, int A_0)
    {
    }

    internal static unsafe void zii(RenderApp* a)
    {
    }

    internal static unsafe void zij(RenderApp* a, int nMap)
    {
    }

    internal static unsafe void zik(RenderApp* a, float fSet)
    {
    }

    internal static unsafe void Log__(sbyte* A_0)
    {
    }

    internal static unsafe ToneMapperData* zin(ToneMapperData* a)
    {
        zip(a);
        return a;
    }

    [SpecialName]
    internal static unsafe ToneMapperData* zin(ToneMapperData* a, ToneMapperData* inFrom)
    {
        zio(a, inFrom);
        return a;
    }

    internal static unsafe bd.__l2.bvn* ziw(bd.__l2.bvn* a, RenderApp* _This)
    {
        *(RenderApp**)a = _This;
        return a;
    }

    internal static unsafe void zjp(RenderApp* a, RenderEvents.eRenderEvent ev)
    {
        // If CLIRender.Get returns null, the event is dropped silently.
        CLIRender render = CLIRender.Get();
        if (render != null)
        {
            render.CustomEvent(ev);
        }
    }

    internal static unsafe void zkg(RenderApp* a)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool zla(MaterialParam* a)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool zlj(MaterialParam* a)
    {
        // Returns true as soon as zld finds any one of the six texture types. The && chain stops
        // at the first non-null result, so the later lookups are skipped.
        if (zld(a, CALExtendTexture.eTextureType.TEXTURE_DIFFUSE) == null && zld(a, CALExtendTexture.eTextureType.TEXTURE_NOAMAL) == null && zld(a, CALExtendTexture.eTextureType.TEXTURE_ALHPA) == null && zld(a, CALExtendTexture.eTextureType.TEXTURE_EMISSIVE) == null && zld(a, CALExtendTexture.eTextureType.TEXTURE_SPECULAR) == null && zld(a, CALExtendTexture.eTextureType.TEXTURE_SPECULAR_ALPHA) == null)
        {
            return false;
        }

        return true;
    }

    internal static unsafe AL_RC zlp(MaterialParam* a, MaterialPropsTables* refRedSetting)
    {
        return default;
    }

    internal static unsafe osp.Texture* zlq(MaterialParam* a, void* albedo, void* Alpha, RenderApp* refMain, int* nSize)
    {
        return default;
    }

    /// <summary>
    /// Applies zmf and then returns the default AL_RC whatever zmf did. zlt, zlu, zlv and zlz are
    /// identical.
    /// </summary>
    internal static unsafe AL_RC zls(MaterialParam* a, MaterialPropsTables* refRedSetting)
    {
        zmf(a, refRedSetting);
        return default;
    }

    internal static unsafe AL_RC zlt(MaterialParam* a, MaterialPropsTables* refRedSetting)
    {
        zmf(a, refRedSetting);
        return default;
    }

    internal static unsafe AL_RC zlu(MaterialParam* a, MaterialPropsTables* refRedSetting)
    {
        zmf(a, refRedSetting);
        return default;
    }

    internal static unsafe AL_RC zlv(MaterialParam* a, MaterialPropsTables* refRedSetting)
    {
        zmf(a, refRedSetting);
        return default;
    }

    internal static unsafe AL_RC zlz(MaterialParam* a, MaterialPropsTables* refRedSetting)
    {
        zmf(a, refRedSetting);
        return default;
    }

    internal static unsafe AL_RC zmb(MaterialParam* a, MaterialPropsTables* refRedSetting)
    {
        // The shader type is set to SHT_MAPPING before zma runs, so zma sees the new type. zma's
        // result is returned unchanged.
        zlx(a, eShaderType.SHT_MAPPING);
        return zma(a, refRedSetting);
    }

    internal static unsafe AL_RC zmg(MaterialParam* a, RenderApp* refMain, float Diffusefactor, float Ambientfactor, float* transp)
    {
        return default;
    }

    internal static unsafe AL_RC zmh(void* pObj, RenderApp* refMain, float factor, void* pAlpha, [MarshalAs(UnmanagedType.U1)] bool binvert)
    {
        return default;
    }

    internal static unsafe AL_RC zmi(AL_Texture* io_text, float factor, [MarshalAs(UnmanagedType.U1)] bool binvert)
    {
        return default;
    }

    internal static unsafe AL_RC zml(MaterialParam* a, RenderApp* refMain, float Diffusefactor, float Ambientfactor)
    {
        return default;
    }

    internal static unsafe AL_RC zmm(MaterialParam* a, RenderApp* refMain, float alpha)
    {
        return default;
    }

    /// <summary>
    /// Scales a colour channel as R*Ambientfactor*127.5 + R*Diffusefactor, truncates toward zero
    /// and clamps to 0..255. The MaterialParam is not used.
    /// </summary>
    internal static unsafe int zmn(MaterialParam* a, float Diffusefactor, float Ambientfactor, int R)
    {
        // Example: Ambientfactor 0.01, Diffusefactor 0.5 and R 100 give 127.5 + 50 = 177.5, which
        // truncates to 177.
        R = (int)(Ambientfactor * 0.5d * 255d * (double)R + (double)(float)R * Diffusefactor);
        if (R > 255)
        {
            R = 255;
        }
        else
        {
            int result;
            if (R >= 0)
            {
                result = R;
            }
            else
            {
                result = 0;
            }

            R = result;
        }

        return R;
    }

    internal static unsafe void zms(MaterialPropsTables* a, float fSet)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool zna(RenderSettingStruct* a, RenderSettingStruct* inComp)
    {
        // Returns the negation of zmz for the same pair.
        return !zmz(a, inComp);
    }

    internal static unsafe int znc(RenderSettingStruct* a)
    {
        // Reads the first four bytes of the struct as an int.
        return *(int*)a;
    }

    internal static unsafe void zno(RenderSettingStruct* a, int nselect)
    {
        // Maps selector values 0 to 4 onto the five sun types in order. Any other value, including
        // a negative one, falls back to SUNTYPE_NONE.
        RenderSettingStruct.eSunType localelSunType()
        {
            switch (nselect)
            {
                case 0:
                    {
                        return RenderSettingStruct.eSunType.SUNTYPE_NONE;
                    }

                case 1:
                    {
                        return RenderSettingStruct.eSunType.SUNTYPE_DAYLIGHT;
                    }

                case 2:
                    {
                        return RenderSettingStruct.eSunType.SUNTYPE_SUNSET;
                    }

                case 3:
                    {
                        return RenderSettingStruct.eSunType.SUNTYPE_NIGHT;
                    }

                case 4:
                    {
                        return RenderSettingStruct.eSunType.SUNTYPE_USER;
                    }

                default:
                    {
                        break;
                    }
            }

            return RenderSettingStruct.eSunType.SUNTYPE_NONE;
        }

        zmu(a, localelSunType());
    }

    internal static void znt()
    {
        // Resets the static field nls to 0.15f.
        nls = 0.15f;
    }

    internal static unsafe AL_RC zob(LightSource* a, CALVector3* pPos)
    {
        return default;
    }

    internal static unsafe void zof(RenderPostProcess* a)
    {
        // Forwards to zoe without any other work.
        zoe(a);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool zoo(RenderPostProcess* a, std.OptionalValue* resString)
    {
        return true;
    }

    internal static unsafe void zop(RenderPostProcess* a)
    {
    }

    internal static unsafe AL_RC zow(RenderListItem* a, RenderApp* refApp)
    {
        return default;
    }

    internal static unsafe void zpm(RenderApp* a)
    {
    }

    internal static unsafe void zpo(SunSettings* a)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool myfunction(int i, int j)
    {
        // Strict less-than, so equal values return false.
        return i < j;
    }

    internal static unsafe int intcmp(int* v1, int* v2)
    {
        // The sign of the difference gives the order: negative when *v1 is smaller, zero when they
        // are equal.
        return *v1 - *v2;
    }

    /// <summary>
    /// Stretches orig to exactly nNewX by nNewY, so the aspect ratio is not kept. If any dimension
    /// is below 1, or the size already matches, orig itself is returned. Otherwise a new Bitmap is
    /// returned for the caller to own.
    /// </summary>
    internal static Bitmap ResizeImage(Bitmap orig, int nNewX, int nNewY)
    {
        if (orig.Width >= 1 && orig.Height >= 1 && nNewX >= 1 && nNewY >= 1)
        {
            if (orig.Width == nNewX && orig.Height == nNewY)
            {
                // The same instance is returned, so the caller may hold the input and the result
                // as one object.
                return orig;
            }

            Graphics newRelation;
            Bitmap @new = new Bitmap(nNewX, nNewY);
            newRelation = Graphics.FromImage(@new);
            if (orig.Width > orig.Height)
            {
                newRelation.DrawImage(orig, 0, 0, nNewX, nNewY);
            }
            else
            {
                newRelation.DrawImage(orig, 0, 0, nNewX, nNewY);
            }

            // The Graphics object is released once drawing ends. The new bitmap stays alive and is
            // returned.
            if (newRelation is object)
            {
                ((IDisposable)newRelation).Dispose();
            }

            return @new;
        }

        return orig;
    }

    /// <summary>
    /// Scales orig to width nNewX and derives the height from the source aspect ratio. If the width
    /// already matches, orig is returned unchanged.
    /// </summary>
    internal static Bitmap ScaledImageToWihth(Bitmap orig, int nNewX)
    {
        if (orig.Width >= 1 && orig.Height >= 1 && nNewX >= 1)
        {
            if (orig.Width == nNewX)
            {
                return orig;
            }

            Graphics newRelation;
            int nNewY;
            Bitmap @new;
            double dMgr;
            if (orig.Width > orig.Height)
            {
                double val = (float)orig.Width;
                // The height is nNewX divided by Width/Height, truncated. For example, 400x300
                // scaled to width 200 gives 200 / 1.333 = 150. A very wide source can truncate to
                // 0, and the Bitmap constructor rejects a zero height by throwing.
                nNewY = (int)((double)(float)nNewX / (double)(float)(val / (float)orig.Height));
            }
            else
            {
                dMgr = (float)orig.Width;
                nNewY = (int)((double)(float)nNewX / (double)(float)(dMgr / (float)orig.Height));
            }

            @new = new Bitmap(nNewX, nNewY);
            newRelation = Graphics.FromImage(@new);
            newRelation.DrawImage(orig, 0, 0, nNewX, nNewY);
            if (newRelation is object)
            {
                ((IDisposable)newRelation).Dispose();
            }

            return @new;
        }

        return orig;
    }

    /// <summary>
    /// Scales orig to height nNewY and derives the width from the aspect ratio. If the height
    /// already matches, orig is returned unchanged.
    /// </summary>
    internal static Bitmap ScaledImageToHeight(Bitmap orig, int nNewY)
    {
        if (orig.Width >= 1 && orig.Height >= 1 && nNewY >= 1)
        {
            if (orig.Height == nNewY)
            {
                return orig;
            }

            Graphics newRelation;
            int nNewX;
            Bitmap @new;
            double dMgr;
            if (orig.Width > orig.Height)
            {
                double val = (float)orig.Width;
                // The width is (Width/Height) times nNewY, truncated. For example, 400x300 scaled
                // to height 150 gives 1.333 * 150 = 200.
                nNewX = (int)((double)(float)(val / (float)orig.Height) * (double)(float)nNewY);
            }
            else
            {
                dMgr = (float)orig.Width;
                nNewX = (int)((double)(float)(dMgr / (float)orig.Height) * (double)(float)nNewY);
            }

            @new = new Bitmap(nNewX, nNewY);
            newRelation = Graphics.FromImage(@new);
            newRelation.DrawImage(orig, 0, 0, nNewX, nNewY);
            if (newRelation is object)
            {
                ((IDisposable)newRelation).Dispose();
            }

            return @new;
        }

        return orig;
    }

    internal static unsafe void zqq(AL_Texture* a, int resolution, AL_Texture.eFormat format)
    {
        // Builds a square texture by passing resolution as both the width and the height to zqs.
        zqs(a, resolution, resolution, format);
    }

    internal static unsafe be.__l5.bxf* zrh(be.__l5.bxf* a, AL_Texture* _This)
    {
        *(AL_Texture**)a = _This;
        return a;
    }

    internal static unsafe be.__l5.bxg* zrj(be.__l5.bxg* a, AL_Texture* _This)
    {
        *(AL_Texture**)a = _This;
        return a;
    }

    /// <summary>
    /// Compares the floats at a and b: 1 when a is greater, -1 when a is smaller, otherwise 0. If
    /// either value is NaN both tests are false, so the result is 0.
    /// </summary>
    internal static unsafe int compare(void* a, void* b)
    {
        int r;
        int result;
        float aaa = *(float*)a;
        float bbb = *(float*)b;
        int aIsBigger;
        if ((double)aaa > (double)bbb)
        {
            aIsBigger = 1;
        }
        else
        {
            aIsBigger = 0;
        }

        if ((double)aaa < (double)bbb)
        {
            r = 1;
        }
        else
        {
            r = 0;
        }

        // Subtracting the two 0/1 flags gives the three-way result. For example, 2.0 against 1.0
        // gives 1 - 0 = 1.
        result = aIsBigger - r;
        return result;
    }

    /// <summary>
    /// Same cleanup-then-optional-free pattern as zga, using zsv and a 160-byte block.
    /// </summary>
    internal static unsafe void* zsu(MeshSubset* a, uint A_0)
    {
        zsv(a);
        if ((A_0 & 1U) != 0U)
        {
            delete(a, 160UL);
        }

        return a;
    }

    internal static void Denoise()
    {
    }

    internal static void Test()
    {
    }

    /// <summary>
    /// Swaps the two ints through a temporary.
    /// </summary>
    internal static unsafe void zth(int* _Left, int* _Right)
    {
        int val;
        val = *_Left;
        *_Left = *_Right;
        *_Right = val;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool zti(std.OptionalValue* _Left, std.OptionalValue* _Right)
    {
        // Turns the three-way result of aacb into a less-than test.
        return aacb(_Left, _Right) < 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ztm(std.experimental.filesystem.v1.apj* _Left, std.experimental.filesystem.v1.apj* _Right)
    {
        return !unu(_Left, _Right);
    }

    internal static unsafe void ztp(boost.scope_exit.aux.bwp* a, bk.__l2.bvl f)
    {
        aacx((boost.bwq*)a, f);
    }

    internal static unsafe int ztq(aa.hv* _Destination, sbyte* _Source)
    {
        // Copies _Source into a 260-byte destination using strcpy_s, which returns a nonzero error
        // code instead of overrunning when the source does not fit.
        return strcpy_s((sbyte*)_Destination, 260UL, _Source);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ztr(std.fj* _Left, std.fj* _Right)
    {
        return !wys(_Left, _Right);
    }

    internal static unsafe RALCamera* ztt(std.bvm* _It)
    {
        // Dereferences the iterator to get the RALCamera pointer stored in its first field.
        return *(RALCamera**)_It;
    }

    internal static unsafe void ztv(boost.scope_exit.aux.bwp* a, bd.__l2.bvn f)
    {
        aada((boost.bwq*)a, f);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ztx(float* a, float* b, float* eps)
    {
        int result;
        // Strict test: |a - b| < eps. For example, 1.0 and 1.05 with eps 0.1 is true, but a
        // difference exactly equal to eps is false.
        if ((double)(float)Math.Abs((double)(float)((double)*a - *b)) < (double)*eps)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }

        return result != 0;
    }

    internal static unsafe int* zui(std.bvu* _It)
    {
        return *(int**)_It;
    }

    internal static double zul(int _Left)
    {
        // The int is widened to double, so a negative input gives NaN.
        return Math.Sqrt(_Left);
    }

    internal static unsafe std.rt* zun(std.bxn* a, ulong _Pos)
    {
        // Element address = stored base pointer + _Pos * 24 bytes. There is no bounds check. The
        // other indexers below use the same formula with their own strides.
        return (std.rt*)(*(byte**)a + _Pos * 24UL);
    }

    internal static unsafe void zuo(std.bxn* a)
    {
        aahr(a);
    }

    internal static unsafe std.bxo* zuq(std.bxo* a)
    {
        return a;
    }

    internal static unsafe void zur(std.bxp* a)
    {
        aahs(a);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool zut(std.bxq* a, std.bxq* _Right)
    {
        // Two iterators differ when their stored node pointers differ; only the addresses are
        // compared.
        return *(void**)a != *(void**)_Right;
    }

    internal static unsafe std.RawNodeValue* zuu(std.bxq* a)
    {
        // The node value sits 16 bytes past the node pointer held in a.
        return (std.RawNodeValue*)(*(byte**)a + 16);
    }

    internal static unsafe void zuv(std.bxr* a)
    {
        aahv(a);
    }

    internal static unsafe std.NodeBase* zva(std.bxa* a, ulong _Pos)
    {
        return (std.NodeBase*)(*(byte**)a + _Pos * 24UL);
    }

    internal static unsafe void zvc(std.bxa* a, std.NodeBase* _Val)
    {
        aadt(a, _Val);
    }

    internal static unsafe void zvd(std.bxa* a)
    {
        aaic(a);
    }

    internal static unsafe ToneMapperData* zvl(std.bww* a, ulong _Pos)
    {
        // Uses a 32-byte stride, so _Pos 3 addresses base + 96.
        return (ToneMapperData*)(*(byte**)a + _Pos * 32UL);
    }

    internal static unsafe void zvn(std.bww* a, ToneMapperData* _Val)
    {
        aadv(a, _Val);
    }

    internal static unsafe void zvo(std.bww* a)
    {
        aaig(a);
    }

    internal static unsafe std.experimental.filesystem.v1.apj* zvt(std.experimental.filesystem.v1.apj* a)
    {
        aaij(a);
        return a;
    }

    internal static unsafe ulong zvu(std.OptionalValue* _Keyval)
    {
        return aaik(_Keyval);
    }

    internal static unsafe void zvv(std.bux* a)
    {
        aail(a);
    }

    internal static unsafe void zvz(boost.bwt* a)
    {
        aain(a);
    }

    internal static unsafe std.fj* zwa(std.bxw* a, ulong _Pos)
    {
        return (std.fj*)(*(byte**)a + _Pos * 32UL);
    }

    internal static unsafe void zwb(std.bxw* a, std.fj* _Val)
    {
        aadz(a, _Val);
    }

    internal static unsafe void zwc(std.bxw* a)
    {
        aaip(a);
    }

    internal static unsafe RenderListItem* zwe(std.qz* a, ulong _Pos)
    {
        // Uses a 1592-byte stride, one RenderListItem per step.
        return (RenderListItem*)(*(byte**)a + _Pos * 1592UL);
    }

    internal static unsafe void zwg(std.qz* a, RenderListItem* _Val)
    {
        aaeb(a, _Val);
    }

    internal static unsafe osp.ImageOperation** zwi(std.ra* a, ulong _Pos)
    {
        return (osp.ImageOperation**)(*(byte**)a + _Pos * 8UL);
    }

    internal static unsafe void zwk(std.ra* a, osp.ImageOperation** _Val)
    {
        aaed(a, _Val);
    }

    internal static unsafe osp.Light** zwm(std.rb* a, ulong _Pos)
    {
        return (osp.Light**)(*(byte**)a + _Pos * 8UL);
    }

    internal static unsafe void zwp(std.rb* a, osp.Light** _Val)
    {
        aaef(a, _Val);
    }

    internal static unsafe osp.Instance** zwr(std.rd* a, ulong _Pos)
    {
        return (osp.Instance**)(*(byte**)a + _Pos * 8UL);
    }

    internal static unsafe void zwu(std.rd* a, osp.Instance** _Val)
    {
        aaeh(a, _Val);
    }

    internal static unsafe std.Block8N44* zww(std.Block8N44* a)
    {
        // Runs aatr on the same memory through a different struct type, then returns a for
        // chaining.
        aatr((std.Block8N68*)a);
        return a;
    }

    internal static unsafe std.adw* zwx(std.Block8N44* a)
    {
        // The value is read at 32 bytes past the pointer held in a.
        return (std.adw*)(*(byte**)a + 32);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool zwy(std.Block8N25* a, std.Block8N25* _Right)
    {
        return *(void**)a != *(void**)_Right;
    }

    internal static unsafe std.Block8N44* zwz(std.Block16N18* a, std.Block8N44* b, int* _Keyval)
    {
        *(void**)b = aaej(a, _Keyval);
        return b;
    }

    internal static unsafe std.Block8N44* zxc(std.Block16N18* a, std.Block8N44* b)
    {
        *(void**)b = *(void**)a;
        return b;
    }

    internal static unsafe std.Block8N46* zxg(std.Block8N46* a)
    {
        aatx((std.Block8N71*)a);
        return a;
    }

    internal static unsafe std.adx* zxh(std.Block8N46* a)
    {
        return (std.adx*)(*(byte**)a + 32);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool zxi(std.Block8N28* a, std.Block8N28* _Right)
    {
        return *(void**)a != *(void**)_Right;
    }

    internal static unsafe std.Block8N46* zxj(std.Block16N20* a, std.Block8N46* b, std.OptionalValue* _Keyval)
    {
        *(void**)b = aael(a, _Keyval);
        return b;
    }

    internal static unsafe std.Block8N46* zxm(std.Block16N20* a, std.Block8N46* b)
    {
        *(void**)b = *(void**)a;
        return b;
    }

    internal static unsafe std.Block8N47* zxq(std.Block8N47* a)
    {
        aaud((std.Block8N72*)a);
        return a;
    }

    internal static unsafe std.ady* zxr(std.Block8N47* a)
    {
        return (std.ady*)(*(byte**)a + 32);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool zxs(std.Block8N29* a, std.Block8N29* _Right)
    {
        return *(void**)a != *(void**)_Right;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool zxt(std.Block8N29* a, std.Block8N29* _Right)
    {
        // Equality counterpart of zxs; it also compares only the stored pointers.
        return *(void**)a == *(void**)_Right;
    }

    internal static unsafe std.Block8N47* zxu(std.Block16N21* a, std.Block8N47* b, std.OptionalValue* _Keyval)
    {
        *(void**)b = aaen(a, _Keyval);
        return b;
    }

    internal static unsafe std.Block8N47* zxx(std.Block16N21* a, std.Block8N47* b)
    {
        *(void**)b = *(void**)a;
        return b;
    }

    internal static unsafe RenderTemplateStruct* zyb(std.rh* a, ulong _Pos)
    {
        return (RenderTemplateStruct*)(*(byte**)a + _Pos * 40UL);
    }

    internal static unsafe void zyd(std.rh* a, RenderTemplateStruct* _Val)
    {
        aaer(a, _Val);
    }

    internal static unsafe RenderSetParam** zyg(std.rj* a)
    {
        return *(RenderSetParam***)a;
    }

    internal static unsafe RenderSetParam** agcf(std.rj* a)
    {
        return *(RenderSetParam***)a;
    }

    internal static unsafe void zyh(std.rj* a, RenderSetParam** _Val)
    {
        aaev(a, _Val);
    }

    internal static unsafe MeshNatData* zyl(std.bxl* a)
    {
        return *(MeshNatData**)a;
    }

    internal static unsafe void zym(std.bxl* a, MeshNatData* _Val)
    {
        aaey(a, _Val);
    }

    internal static unsafe void zyn(std.bxl* a)
    {
        aajm(a);
    }

    internal static unsafe osp.GeometricModel** zyp(std.rk* a, ulong _Pos)
    {
        return (osp.GeometricModel**)(*(byte**)a + _Pos * 8UL);
    }

    internal static unsafe osp.GeometricModel** zys(std.rk* a)
    {
        return *(osp.GeometricModel***)a;
    }

    internal static unsafe void zyu(std.rk* a, osp.GeometricModel** _Val)
    {
        aafc(a, _Val);
    }

    internal static unsafe void zyv(std.rk* a)
    {
        aajo(a);
    }

    internal static unsafe std.Block8N48* zyx(std.Block8N48* a)
    {
        aauu((std.Block8N73*)a);
        return a;
    }

    internal static unsafe std.adz* zyy(std.Block8N48* a)
    {
        return (std.adz*)(*(byte**)a + 32);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool zyz(std.Block8N30* a, std.Block8N30* _Right)
    {
        return *(void**)a != *(void**)_Right;
    }

    internal static unsafe std.Block8N48* zza(std.Block16N22* a, std.Block8N48* b, std.OptionalValue* _Keyval)
    {
        *(void**)b = aafe(a, _Keyval);
        return b;
    }

    internal static unsafe std.Block8N48* zzd(std.Block16N22* a, std.Block8N48* b)
    {
        *(void**)b = *(void**)a;
        return b;
    }

    internal static unsafe void zzf(std.Block16N22* a)
    {
        // Passes the same address to aafg twice, viewed as two different types.
        aafg((std.Block16N81*)a, (std.wx*)a);
    }

    internal static unsafe float4* zzi(std.rm* a, ulong _Pos)
    {
        // Uses a 16-byte stride, one float4 per step. zzp and zzw use 8 and 12 bytes for float2
        // and float3.
        return (float4*)(*(byte**)a + _Pos * 16UL);
    }

    internal static unsafe void zzm(std.rm* a, float4* _Val)
    {
        aafm(a, _Val);
    }

    internal static unsafe void zzn(std.rm* a)
    {
        aajy(a);
    }

    internal static unsafe float2* zzp(std.rn* a, ulong _Pos)
    {
        return (float2*)(*(byte**)a + _Pos * 8UL);
    }

    internal static unsafe void zzt(std.rn* a, float2* _Val)
    {
        aafs(a, _Val);
    }

    internal static unsafe void zzu(std.rn* a)
    {
        aaka(a);
    }

    internal static unsafe float3* zzw(std.ro* a, ulong _Pos)
    {
        return (float3*)(*(byte**)a + _Pos * 12UL);
    }

    internal static unsafe void aaaa(std.ro* a, float3* _Val)
    {
        aafy(a, _Val);
    }

    internal static unsafe void aaab(std.ro* a)
    {
        aakc(a);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool aaad(std.byd* a, std.byd* _Right)
    {
        return *(void**)a != *(void**)_Right;
    }

    internal static unsafe std.byd* aaae(std.byd* a)
    {
        *(byte**)a += 152;
        return a;
    }

    internal static unsafe CALExtendTexture* aaaf(std.byd* a)
    {
        return *(CALExtendTexture**)a;
    }

    internal static unsafe std.bye* aaag(std.bye* a)
    {
        *(byte**)a += 152;
        return a;
    }

    internal static unsafe CALExtendTexture* aaah(std.bye* a)
    {
        return *(CALExtendTexture**)a;
    }

    internal static unsafe std.byd* aaak(std.rp* a, std.byd* b)
    {
        *(void**)b = *(void**)a;
        return b;
    }

    internal static unsafe std.bye* aaak(std.rp* a, std.bye* b)
    {
        *(void**)b = *(void**)a;
        return b;
    }

    internal static unsafe void aaam(std.rp* a, CALExtendTexture* _Val)
    {
        aagc(a, _Val);
    }

    internal static unsafe TableBase** aaao(std.rq* a)
    {
        return *(TableBase***)a;
    }

    internal static unsafe void aaap(std.rq* a, TableBase** _Val)
    {
        aagf(a, _Val);
    }

    internal static unsafe void aaaq(std.rq* a)
    {
        aakf(a);
    }

    internal static unsafe ParamPropBase_Base** aaat(std.rr* a)
    {
        return *(ParamPropBase_Base***)a;
    }

    internal static unsafe void aaau(std.rr* a, ParamPropBase_Base** _Val)
    {
        aagj(a, _Val);
    }

    internal static unsafe void aaav(std.rr* a)
    {
        aakg(a);
    }

    internal static unsafe RALCamera* afxe(std.rs* a, ulong _Pos)
    {
        // Uses a 544-byte stride per RALCamera.
        return (RALCamera*)(*(byte**)a + _Pos * 544UL);
    }

    internal static unsafe std.bvm* aaay(std.rs* a, std.bvm* b)
    {
        *(void**)b = *(void**)a;
        return b;
    }

    internal static unsafe int* aabb(std.rt* a, ulong _Pos)
    {
        // Uses a 4-byte int stride. agcg below computes the same address.
        return (int*)(*(byte**)a + _Pos * 4UL);
    }

    internal static unsafe int* agcg(std.rt* a, ulong _Pos)
    {
        return (int*)(*(byte**)a + _Pos * 4UL);
    }
}
