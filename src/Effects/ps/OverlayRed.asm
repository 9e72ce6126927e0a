// OverlayRed.ps: every covered pixel in OnColor (c0), coverage kept: oC0 = c0 * alpha.
ps_2_0
dcl t0.xy
dcl_2d s0
texld r0, t0, s0
mul r0, c0, r0.w
mov oC0, r0
