// InvertBlackWhite.ps: black and white swapped, coverage kept: rgb = alpha - rgb, alpha = alpha.
ps_2_0
dcl t0.xy
dcl_2d s0
texld r0, t0, s0
add r1.xyz, r0.w, -r0
mov r1.w, r0.w
mov oC0, r1
